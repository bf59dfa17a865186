/*
 * Starting inventory entries and equipment, deserialized from XML by
 * ItemDataManager.LoadDefaultInventoryInfo.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DefaultInventoryInfo {
    public List<InventoryEntry> defaultInventoryEntries;
    public PlayerEquipments defaultPlayerEquipments;
}
