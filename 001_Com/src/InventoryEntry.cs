/*
 * Pairs an item identifier with a count, marked serializable, defaulting count to one.
 */
using System;

[Serializable]
public class InventoryEntry
{
    public string itemId;
    public int quantity = 1;

    /// <summary>
    /// Leaves itemId null; quantity stays 1 from its field initializer.
    /// </summary>
    public InventoryEntry() { }

    public InventoryEntry(string itemId, int quantity = 1)
    {
        this.itemId = itemId;
        this.quantity = quantity;
    }
}
