/// <summary>
/// Item categories; each name also serves as an asset subfolder.
/// </summary>
public enum ItemType {
    Consumable,
    Equipment,
    KeyItem,
    InGameItem,
}
