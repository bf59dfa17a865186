/*
 * Base item data read from XML, with defaults of price 100, sell price 50, multiple purchases
 * allowed and deletable. isPurchasable consults the global player inventory, so its answer can
 * change between calls while the definition stays the same.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// XmlInclude lets XmlSerializer read EquipmentDefinition data where an ItemDefinition is declared.
/// </summary>
[XmlInclude(typeof(EquipmentDefinition))]
[Serializable]
public class ItemDefinition : ICloneable {
    
    public string id;
    public ItemType itemType;
    public bool isLockedInitially;
    public int storeSortOrder;
    public int purchasePrice = 100;
    public int sellPrice = 50;
    public bool canPurchaseMultiple = true;
    public bool isDeletable = true;

    public ItemDefinition() { }

    public ItemDefinition(string id, ItemType itemType) {
        this.id = id;
        this.itemType = itemType;
    }

    public bool isEquipable {
        get {
            return itemType == ItemType.Equipment;
        }
    }

    public bool isPurchasable {
        get {
            // Locked status comes only from isLockedInitially.
            if(isLocked) {
                return false;
            }

            // Cannot buy more if the item will exceed the maximum quantity.
            if(GameDataManager.gameData.playerInventory.IsFull(id)) {
                return false;
            }

            // Cannot purchase if duplicate of item is not allowed.
            if(canPurchaseMultiple == false && GameDataManager.gameData.playerInventory.ContainsItem(id)) {
                return false;
            }

            return true;
        }
    }

    public bool isSaleable {
        get {
            // Cannot sell if the item cannot be removed.
            if(isDeletable == false) {
                return false;
            }

            return true;
        }
    }

    public bool isLocked {
        get {
            return isLockedInitially;
        }
    }

    public object Clone() {
        // MemberwiseClone is shallow: reference fields, such as an equipment's
        // compatibleCharacters list, stay shared with the original.
        return this.MemberwiseClone();
    }
}
