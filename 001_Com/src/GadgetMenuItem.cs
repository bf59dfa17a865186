/*
 * Represents one draggable gadget in the ring menu. Initialize stores the gadget id, loads its
 * icon and reads whether it is equipped. isSelected, isLocked and isEquipped each switch an
 * indicator object on or off, and selection also scales the item with a tween and plays a sound.
 * Drag events are forwarded to GadgetMenuController, and a locked item does not start a drag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GadgetMenuItem : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public Image imageIcon;

    public GameObject selectionIndicator;
    public GameObject equippedIndicator;
    public GameObject lockIndicator;

    public AudioClip selectedSound;

    public float selectionTweenScale = 1.2f;
    public float selectionTweenDuration = 0.2f;

    public GadgetId gadgetId { get; private set; }

    private bool _isSelected = false;

    public bool isSelected
    {
        get
        {
            return _isSelected;
        }

        set
        {
            // The setter does not compare with the old value: every assignment restarts the tween,
            // and every assignment of true plays the sound again.
            _isSelected = value;

            selectionIndicator.SetActive(_isSelected);

            var toScale = (_isSelected ? (Vector3.one * selectionTweenScale) : Vector3.one);
            // SetUpdate(true) runs the tween independently of Unity's time scale, so it still
            // animates while the game is paused with a zero time scale.
            transform.DOScale(toScale, selectionTweenDuration).SetUpdate(true);

            if (isSelected)
            {
                AudioManager.PlaySoundOneShot(selectedSound);
            }
        }
    }

    private bool _isLocked = false;

    public bool isLocked
    {
        get
        {
            return _isLocked;
        }

        set
        {
            _isLocked = value;

            lockIndicator.SetActive(_isLocked);
        }
    }

    private bool _isEquipped = false;

    public bool isEquipped
    {
        get
        {
            return _isEquipped;
        }

        set
        {
            _isEquipped = value;

            equippedIndicator.SetActive(_isEquipped);
        }
    }

    public void Initialize(GadgetId gadgetId)
    {
        this.gadgetId = gadgetId;
        this.imageIcon.sprite = GadgetInfoManager.LoadGadgetIcon(gadgetId);
        // A selected player must exist when items are created, because the equipped state is read
        // from it.
        this.isEquipped = Singleton<PlayerCharactersManager>.instance.selectedPlayer.playerActionController.IsEquipped(
            gadgetId);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // A locked item never starts a drag; its OnDrag and OnEndDrag calls still reach the
        // controller, which only hides the drag icon.
        if (this.isLocked)
        {
            return;
        }

        GadgetMenuController.instance.StartDrag(this, eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        GadgetMenuController.instance.UpdateDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        GadgetMenuController.instance.EndDrag();
    }
}
