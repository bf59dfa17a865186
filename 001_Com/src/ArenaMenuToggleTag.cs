/*
 * Links a toggle to the view OnMenuToggle shows when it turns on.
 */
using UnityEngine;

public class ArenaMenuToggleTag : MonoBehaviour
{
    public UIViewController targetViewController;
}
