// Stand-in for the UnityEngine.UI.Extensions classes the game's own Extensions files and subclasses
// name: a horizontal scroll snap (a component to derive from, that keeps which of its pages is
// shown), the VR input module's statics, which hand the cursor's enter, exit and submit on to the
// object's pointer handlers and buttons, a UI line renderer that keeps its points (nothing is
// drawn), and a scroll rect occlusion whose Init hides nothing (every item stays active).
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Its pages (screens) are the children of its container: the content of a ScrollRect on its
    /// object, else its first child. CurrentPage is the page shown, 0 at first.
    /// </summary>
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int CurrentPage { get; private set; }

        Transform Container
        {
            get
            {
                var scrollRect = GetComponent<ScrollRect>();
                if (scrollRect != null && scrollRect.content != null) return scrollRect.content;
                return transform.childCount > 0 ? transform.GetChild(0) : null;
            }
        }

        /// <summary>Shows that page at once (a ScrollRect's horizontal position goes to it); an index
        /// outside the pages is ignored.</summary>
        public void GoToScreen(int screenIndex)
        {
            Transform container = Container;
            int pages = container != null ? container.childCount : 0;
            if (screenIndex < 0 || screenIndex >= pages) return;
            CurrentPage = screenIndex;
            var scrollRect = GetComponent<ScrollRect>();
            if (scrollRect != null) scrollRect.horizontalNormalizedPosition = pages > 1 ? (float)screenIndex / (pages - 1) : 0f;
        }
    }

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

    /// <summary>A graphic that draws a line through its points; Points returns the array it holds,
    /// so elements set through it are kept.</summary>
    public class UILineRenderer : MaskableGraphic
    {
        public Vector2[] Points { get; set; } = new Vector2[0];
    }

    public class UI_ScrollRectOcclusion : MonoBehaviour
    {
        public void Init() { }
    }
}
