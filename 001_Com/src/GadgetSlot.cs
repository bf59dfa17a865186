/*
 * One equip slot in the gadget menu. UpdateImageIcon shows the icon of the gadget the selected
 * player has equipped at gadgetIndex, or hides it when that slot is empty. Dropping an unlocked
 * GadgetMenuItem here equips that gadget at this index, refreshes this slot's icon, notifies
 * GadgetMenuController so it can update everything else, then plays the equip sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GadgetSlot : MonoBehaviour, IDropHandler, IPointerExitHandler, IPointerEnterHandler
{
    public int gadgetIndex;
    public Image imageIcon;
    public AudioClip equipSound;

    public GadgetId gadgetId { get; private set; }

    public void UpdateImageIcon()
    {
        var equippedGadget
            = Singleton<PlayerCharactersManager>.instance.selectedPlayer.playerActionController.GetEquippedGadget(
                gadgetIndex);
        if (equippedGadget == null)
        {
            imageIcon.gameObject.SetActive(false);
        }
        else
        {
            imageIcon.gameObject.SetActive(true);
            imageIcon.sprite = GadgetInfoManager.LoadGadgetIcon(equippedGadget.gadgetId);
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            // The id is nullable so that drops of other dragged objects, or of locked items, end
            // without equipping anything.
            GadgetId? gadgetId = null;
            var gadgetMenuItem = eventData.pointerDrag.GetComponent<GadgetMenuItem>();
            if (gadgetMenuItem != null && !gadgetMenuItem.isLocked)
            {
                gadgetId = gadgetMenuItem.gadgetId;
            }

            if (gadgetId.HasValue)
            {
                // Equipping must come first, because the icon refresh and the controller update
                // both read the player's equipped gadgets.
                Singleton<PlayerCharactersManager>.instance.selectedPlayer.playerActionController.EquipGadget(
                    gadgetId.Value, gadgetIndex);

                this.UpdateImageIcon();
                GadgetMenuController.instance.OnGadgetSlotUpdated(this);
                AudioManager.PlaySoundOneShot(equipSound);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
}
