/*
 * A holder for the drag icon's image, which GadgetMenuController moves and fills during a drag.
 */
using UnityEngine;
using UnityEngine.UI;

public class GadgetMenuDragIcon : MonoBehaviour
{
    public Image imageIcon;
}
