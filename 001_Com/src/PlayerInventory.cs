/*
 * Tracks item quantities as a list of entries, mirrored by a dictionary keyed by item id for fast
 * lookup. Adds and removals go through two private helpers that update both together. Quantities
 * are capped at 99, an entry that reaches zero is removed, and an equipped item is held back from
 * the deletable count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class PlayerInventory {
    
    public const int MaxItemQuantity = 99;

    private List<InventoryEntry> _entries = new List<InventoryEntry>();
    private Dictionary<string, InventoryEntry> _entryLookup;
    private List<ItemDefinition> entryDefintions = new List<ItemDefinition>();

    public List<InventoryEntry> entries {
        get {
            return _entries;
        }

        set {
            _entries = value;
        }
    }

    /// <summary>
    /// Built from entries on first access only; two entries with the same itemId make Add throw.
    /// </summary>
    Dictionary<string, InventoryEntry> entryLookup {
        get {
            if(_entryLookup == null) {
                _entryLookup = new Dictionary<string, InventoryEntry>();

                if(entries != null) {
                    foreach(InventoryEntry entry in entries) {
                        _entryLookup.Add(entry.itemId, entry);
                    }
                }
            }

            return _entryLookup;
        }
    }

    void AddInventoryEntry(InventoryEntry entry) {
        entries.Add(entry);
        entryLookup.Add(entry.itemId, entry);
    }

    void RemoveInventoryEntry(InventoryEntry entry) {
        entries.Remove(entry);
        entryLookup.Remove(entry.itemId);
    }

    public bool ContainsItem(string itemId) {
        return entryLookup.ContainsKey(itemId);
    }

    public InventoryEntry GetItem(string itemId) {
        InventoryEntry targetEntry = null;
        entryLookup.TryGetValue(itemId, out targetEntry);
        return targetEntry;
    }

    public void AddItem(string itemId, int quantity = 1) {
        if(string.IsNullOrEmpty(itemId)) {
            return;
        }

        if(quantity <= 0) {
            Debug.LogError("Invalid quantity: " + quantity);
            return;
        }

        InventoryEntry targetEntry = GetItem(itemId);
        if(targetEntry != null) {
            targetEntry.quantity += quantity;
        } else {
            targetEntry = new InventoryEntry(itemId, quantity);
            AddInventoryEntry(targetEntry);
        }

        // Clamps after adding: 95 held plus 10 added gives 99, and the surplus is discarded.
        targetEntry.quantity = Mathf.Min(targetEntry.quantity, MaxItemQuantity);
    }

    /// <summary>
    /// Removes the whole entry regardless of quantity.
    /// </summary>
    public void RemoveItem(string itemId) {
        InventoryEntry targetEntry = GetItem(itemId);
        if(targetEntry != null) {
            RemoveInventoryEntry(targetEntry);
        }
    }

    public void RemoveItem(string itemId, int quantity) {
        if(quantity <= 0) {
            Debug.LogError("Invalid quantity: " + quantity);
            return;
        }

        InventoryEntry targetEntry = GetItem(itemId);
        if(targetEntry != null) {
            targetEntry.quantity -= quantity;

            // Over-removal clamps to zero: 3 held minus 5 gives -2, which is set to 0, and the
            // entry is dropped.
            if(targetEntry.quantity <= 0) {
                targetEntry.quantity = 0;
                RemoveInventoryEntry(targetEntry);
            }
        }
    }

    /// <summary>
    /// Returns the owned count minus one if the id is equipped anywhere, so 3 owned and equipped
    /// gives 2. Missing entries and non-deletable items give 0.
    /// </summary>
    public int GetDeletableQuantity(string itemId) {
        InventoryEntry targetEntry = GetItem(itemId);
        if(targetEntry == null) {
            return 0;
        }

        ItemDefinition itemDefinition = ItemDataManager.LoadItemDefinition(itemId);
        if(itemDefinition.isDeletable == false) {
            return 0;
        }

        int equippedCount = 0;
        // Only one copy is held back, however many sets equip it.
        if(GameDataManager.gameData.playerEquipments.IsEquip(itemId)) {
            equippedCount = 1;
        }

        return targetEntry.quantity - equippedCount;
    }

    public bool IsFull(string itemId) {
        return IsFull(GetItem(itemId));
    }

    /// <summary>
    /// A missing entry is never full, so an unowned item passes this check.
    /// </summary>
    public bool IsFull(InventoryEntry entry) {
        if(entry == null) {
            return false;
        }

        return entry.quantity >= MaxItemQuantity;
    }
    
    public List<ItemDefinition> GetEntryDefinitions() {
        // The same list instance is cleared and refilled on each call, so an earlier result
        // changes too; a failed definition load adds null.
        entryDefintions.Clear();

        foreach(InventoryEntry entry in entries) {
            entryDefintions.Add(ItemDataManager.LoadItemDefinition(entry.itemId));
        }

        return entryDefintions;
    }
}
