using UnityEngine;

/// <summary>
/// An entry of an ItemList, implemented by a component on the item's GameObject: the list places it
/// by its center and lays it out by its size, and ItemListViewController shows presses and selection
/// on it.
/// </summary>
public interface IListItem
{
    /// <summary>
    /// The item's centre in world space.
    /// </summary>
    Vector3 center { get; set; }

    Transform itemTransform { get; }

    float width { get; }
    float height { get; }

    /// <summary>
    /// Whether the list may snap to this item.
    /// </summary>
    bool canSnap { get; }

    bool canSelect { get; }

    bool isPressed { set; }
    bool isSelected { set; }

    /// <summary>
    /// Called when the item is added to a list.
    /// </summary>
    void DefineItemList(ItemList itemList);
}
