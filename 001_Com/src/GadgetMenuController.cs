/*
 * Runs the drag-and-drop gadget menu. On activation it builds a ring of menu items the first time
 * or when the selected character has changed, then refreshes lock states and slot icons, hides the
 * gear button and pauses the game; deactivation shows the button and resumes. During a drag, menu
 * items call StartDrag, UpdateDrag and EndDrag in that order. A GadgetSlot reports a drop through
 * OnGadgetSlotUpdated, which refreshes the other slots, the equipped flags and the virtual pad's
 * gadget buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;

public class GadgetMenuController : UIViewSingleton<GadgetMenuController>
{
    public RectTransform panel;
    public GadgetMenuDragIcon gadgetMenuDragIcon;
    public GadgetMenuItem menuItemPrefab;
    public Transform menuItemContainer;

    public float itemRingAngleOffset = 0;
    public UILineRenderer connector;

    public float itemRingRadius = 10f;
    public GadgetSlot[] gadgetSlots;
    public GameObject gadgetMenuButton;      // gear button

    private List<GadgetMenuItem> menuItems;
    private GadgetMenuItem selectedMenuItem;
    private CharacterId currentCharacterId;    // track the last character id the menu was displayed for

    protected override void ActivateView()
    {
        base.ActivateView();

        var selectedCharacterId = Singleton<PlayerCharactersManager>.instance.selectedPlayer.characterId;
        // On the first activation menuItems is still null, which forces a build even if the
        // selected id equals the field's default value.
        bool charactorChanged = (currentCharacterId != selectedCharacterId);
        currentCharacterId = selectedCharacterId;
        if (menuItems == null || charactorChanged)
        {
            GenerateMenuItems();
        }
        UpdateMenuItemsLockStatus();

        // Slot icons are refreshed on every opening because gadgets can be equipped while the menu
        // is closed.
        for (int i = 0; i < gadgetSlots.Length; i++)
        {
            gadgetSlots[i].UpdateImageIcon();
        }

        gadgetMenuButton.SetActive(false);
        Singleton<GameManager>.instance.PauseGame();
    }

    protected override void DeactivateView()
    {
        base.DeactivateView();

        gadgetMenuButton.SetActive(true);

        Singleton<GameManager>.instance.ResumeGame();
    }

    private void GenerateMenuItems()
    {
        // Old items are destroyed and the list is reused, so a character switch never mixes in the
        // previous character's gadgets.
        if (menuItems != null)
        {
            for (int i = 0; i < menuItems.Count; i++)
            {
                Destroy(menuItems[i].gameObject);
            }
            menuItems.Clear();
        }
        else
        {
            menuItems = new List<GadgetMenuItem>();
        }

        var gadgets = GadgetInfoManager.GetPlayerGadgetInfo(currentCharacterId);
        if (gadgets != null && gadgets.Count > 0)
        {
            for (int i = 0; i < gadgets.Count; i++)
            {
                var gadgetInfo = gadgets[i];
                var menuItem = Instantiate(menuItemPrefab);
                menuItem.Initialize(gadgetInfo.id);
                menuItems.Add(menuItem);

                menuItem.transform.SetParent(menuItemContainer, false);
                var itemPosition = new Vector3();
                // Items are spaced evenly from itemRingAngleOffset. With 4 gadgets, an offset of 0
                // and a radius of 10, item 1 has an angle of π/2 and lands at (0, 10).
                var angle = (2 * Mathf.PI) * (1.0f / gadgets.Count) * i + itemRingAngleOffset * Mathf.Deg2Rad;
                itemPosition.x = Mathf.Cos(angle) * itemRingRadius;
                itemPosition.y = Mathf.Sin(angle) * itemRingRadius;
                menuItem.transform.localPosition = itemPosition;
            }
        }

        if (connector != null)
        {
            // With zero or one item there is no outline to draw, so the connector is hidden.
            if (menuItems.Count > 1)
            {
                connector.gameObject.SetActive(true);
                // One extra point repeats the first to close the loop: 3 items give 4 points.
                connector.Points = new Vector2[menuItems.Count + 1];
                for (int i = 0; i < menuItems.Count; i++)
                {
                    connector.Points[i] = menuItems[i].transform.localPosition;
                }
                connector.Points[connector.Points.Length - 1] = connector.Points[0];
                // Marking the vertices dirty makes the line renderer rebuild its mesh from the new
                // Points.
                connector.SetVerticesDirty();
            }
            else
            {
                connector.gameObject.SetActive(false);
            }
        }
    }

    private void UpdateMenuItemsLockStatus()
    {
        var gameData = GameDataManager.gameData;
        // This runs on every activation, even when the items were not rebuilt, so gadgets unlocked
        // since the last opening appear unlocked.
        for (int i = 0; i < menuItems.Count; i++)
        {
            var isLocked = !(gameData.IsGadgetUnlocked(menuItems[i].gadgetId));
            menuItems[i].isLocked = isLocked;
        }
    }

    public void StartDrag(GadgetMenuItem selectedMenuItem, PointerEventData eventData)
    {
        // The item is stored so that EndDrag can deselect it later.
        this.selectedMenuItem = selectedMenuItem;
        selectedMenuItem.isSelected = true;

        // unselect the rest
        for (int i = 0; i < menuItems.Count; i++)
        {
            // Assigning false re-runs each item's scale tween, so every unselected item tweens
            // back to its normal size.
            if (menuItems[i] != selectedMenuItem)
            {
                menuItems[i].isSelected = false;
            }
        }

        gadgetMenuDragIcon.gameObject.SetActive(true);
        gadgetMenuDragIcon.imageIcon.sprite = selectedMenuItem.imageIcon.sprite;

        this.UpdateDrag(eventData);
    }

    public void UpdateDrag(PointerEventData eventData)
    {
        // A locked item does not call StartDrag but still forwards OnDrag; the inactive drag icon
        // turns those calls into no-ops.
        if (!gadgetMenuDragIcon.gameObject.activeInHierarchy)
        {
            return;
        }

        var position = new Vector3();
        // Maps the screen point to a world point on the panel's plane. If the mapping fails, the
        // icon keeps its last position.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(panel, eventData.position,
            eventData.pressEventCamera, out position))
        {
            gadgetMenuDragIcon.transform.position = position;
        }
    }

    public void EndDrag()
    {
        // This also works with no drag in progress: selectedMenuItem is then null and only the
        // icon is hidden.
        gadgetMenuDragIcon.gameObject.SetActive(false);

        if (selectedMenuItem != null)
        {
            selectedMenuItem.isSelected = false;
            selectedMenuItem = null;
        }
    }

    public void OnGadgetSlotUpdated(GadgetSlot updatedGadgetSlot)
    {
        for (int i = 0; i < gadgetSlots.Length; i++)
        {
            // The slot that received the drop refreshed its own icon before calling, so it is
            // skipped here.
            if (gadgetSlots[i] != updatedGadgetSlot)
            {
                gadgetSlots[i].UpdateImageIcon();
            }
        }

        for (int i = 0; i < menuItems.Count; i++)
        {
            // Equipped flags are read again from the player's action controller for every item,
            // not only for the dropped gadget.
            menuItems[i].isEquipped =
                Singleton<PlayerCharactersManager>.instance.selectedPlayer.playerActionController.IsEquipped(
                    menuItems[i].gadgetId);
        }

        Singleton<VirtualPadController>.instance.UpdateGadgetButtons();
    }

    void OnApplicationFocus(bool focus)
    {
        // When the application loses focus, any drag ends, which hides the drag icon and deselects
        // the item.
        if (!focus)
        {
            EndDrag();
        }
    }
}
