using UnityEngine;

/// <summary>
/// A plain list item: the list moves this transform to the item's center, size is the space it
/// takes in the list, and the optional looks are shown while it is pressed or selected.
/// </summary>
public class ListItem : MonoBehaviour, IListItem
{
    public Vector2 size = Vector2.one;
    public bool snappable = true;
    public bool selectable = true;

    public GameObject pressedLook;
    public GameObject selectedLook;

    private bool _isPressed;
    private bool _isSelected;

    public ItemList itemList { get; private set; }

    public Vector3 center
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Transform itemTransform { get { return transform; } }

    public float width { get { return size.x; } }
    public float height { get { return size.y; } }

    public bool canSnap { get { return snappable; } }
    public bool canSelect { get { return selectable; } }

    public bool isPressed
    {
        get { return _isPressed; }
        set
        {
            _isPressed = value;
            if (pressedLook != null)
                pressedLook.SetActive(value);
        }
    }

    public bool isSelected
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
            if (selectedLook != null)
                selectedLook.SetActive(value);
        }
    }

    public void DefineItemList(ItemList itemList)
    {
        this.itemList = itemList;
    }
}
