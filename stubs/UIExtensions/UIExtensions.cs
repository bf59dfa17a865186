// Stand-in for the UnityEngine.UI.Extensions classes the game's own Extensions files and subclasses
// name: a horizontal scroll snap (a component to derive from) and the VR input module's statics,
// which hand the cursor's enter, exit and submit on to the object's pointer handlers and buttons.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour { }

    public class VRInputModule : MonoBehaviour
    {
        public static Vector3 cursorPosition;

        public static void PointerEnter(GameObject obj)
        {
            foreach (var handler in obj.GetComponents<IPointerEnterHandler>()) handler.OnPointerEnter(new PointerEventData { position = cursorPosition });
        }

        public static void PointerExit(GameObject obj)
        {
            foreach (var handler in obj.GetComponents<IPointerExitHandler>()) handler.OnPointerExit(new PointerEventData { position = cursorPosition });
        }

        /// <summary>A submit presses the object's buttons.</summary>
        public static void PointerSubmit(GameObject obj)
        {
            foreach (var button in obj.GetComponents<Button>()) button.OnPointerClick(new PointerEventData { position = cursorPosition });
        }
    }
}
