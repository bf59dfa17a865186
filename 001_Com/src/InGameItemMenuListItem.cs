/*
 * Menu entry for one inventory entry of an in-game item. Initialize loads the item's definition,
 * description and object before calling the base Initialize. UpdateContent shows the name, the
 * held quantity and the icon. Use removes one item from the inventory, flashes, triggers the item
 * object's effect and refreshes the display.
 */
using UnityEngine.UI;

public class InGameItemMenuListItem : StoreListItem<InventoryEntry>
{
    public ItemDefinition itemDefinition { get; private set; }        
    public Text textInventoryQuantity;
    public InGameItemObject itemObject { get; private set; }

    ItemDescription itemDescription;

    public override void Initialize(InventoryEntry data)
    {
        itemDefinition = ItemDataManager.LoadItemDefinition(data.itemId);
        itemDescription = ItemDataManager.LoadItemDescription(data.itemId);
        itemObject = ItemDataManager.LoadItemObject(data.itemId);

        base.Initialize(data);
    }

    public override void UpdateContent()
    {
        base.UpdateContent();

        textName.text = itemDescription.name;
        textInventoryQuantity.text = data.quantity.ToString();
        icon.sprite = ItemDataManager.LoadItemIcon(itemDefinition);
    }

    public bool CanUse()
    {
        // At zero or below, Use returns without changing anything.
        if (data.quantity <= 0)
            return false;
        
        return true;
    }

    public void Use()
    {
        if (!CanUse())
            return;

        GameDataManager.gameData.playerInventory.RemoveItem(data.itemId, 1);
        GlowFlash();

        itemObject.Use();
        UpdateContent();
    }
}
