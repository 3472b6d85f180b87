// Stand-in for the Unity engine: uGUI rectangles on the screen, the hit test of touches against
// graphics, and button clicks from touches. Texts and images hold their values and draw nothing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>Screen pixels: a Canvas fills the screen at scale 1; others lie within their parent.</summary>
        (Vector2 min, Vector2 size) ScreenRect()
        {
            if (GetComponent<Canvas>() != null || !(parent is RectTransform p))
                return (Vector2.zero, new Vector2(Screen.width, Screen.height));
            var (parentMin, parentSize) = p.ScreenRect();
            Vector2 lo = parentMin + Mul(parentSize, anchorMin), hi = parentMin + Mul(parentSize, anchorMax);
            Vector2 size = hi - lo + sizeDelta;
            Vector2 pivotAt = lo + Mul(hi - lo, pivot) + anchoredPosition;
            return (pivotAt - Mul(size, pivot), size);
        }

        static Vector2 Mul(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);

        /// <summary>Bottom left, top left, top right, bottom right; on an overlay canvas, screen pixels.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var (min, size) = ScreenRect();
            fourCornersArray[0] = new Vector3(min.x, min.y, 0);
            fourCornersArray[1] = new Vector3(min.x, min.y + size.y, 0);
            fourCornersArray[2] = new Vector3(min.x + size.x, min.y + size.y, 0);
            fourCornersArray[3] = new Vector3(min.x + size.x, min.y, 0);
        }

        internal bool Contains(Vector2 point)
        {
            var (min, size) = ScreenRect();
            return point.x >= min.x && point.y >= min.y && point.x <= min.x + size.x && point.y <= min.y + size.y;
        }
    }

    public enum RenderMode { ScreenSpaceOverlay }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
    }

    public class Font : Object { }

    public static class Resources
    {
        public static T GetBuiltinResource<T>(string path) where T : Object, new() => new T { name = path };
    }

    public enum TextAnchor { MiddleCenter = 4 }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
        /// <summary>
        /// The scale mode and reference resolution are only held in this stub; Unity's CanvasScaler
        /// rescales the canvas from them, while here every canvas keeps scale 1.
        /// </summary>
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
    }

    /// <summary>
    /// Hit tests in this stub need no raycaster, unlike Unity, where graphics on a canvas without a
    /// GraphicRaycaster take no touches or clicks.
    /// </summary>
    public class GraphicRaycaster : MonoBehaviour { }

    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>The active graphics that take raycasts at this screen point.</summary>
        internal static IEnumerable<Graphic> At(Vector2 point) =>
            FindObjectsByType<Graphic>(FindObjectsSortMode.None)
                .Where(g => g.enabled && g.raycastTarget && g.rectTransform.Contains(point));
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
    }

    public class Image : Graphic { }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(call => call());
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => FindFirstObjectByType<EventSystem>();

        /// <summary>True when that finger's touch lies on a graphic that takes raycasts.</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            for (int i = 0; i < Input.touchCount; i++)
                if (Input.GetTouch(i).fingerId == pointerId) return Graphic.At(Input.GetTouch(i).position).Any();
            return false;
        }
    }

    /// <summary>A touch that begins and ends on the same button clicks it.</summary>
    public class StandaloneInputModule : MonoBehaviour
    {
        readonly Dictionary<int, Button> pressed = new Dictionary<int, Button>();

        void Update()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                Button button = Graphic.At(touch.position).Select(g => g.GetComponentInParent<Button>())
                    .LastOrDefault(b => b != null && b.isActiveAndEnabled);
                if (touch.phase == TouchPhase.Began) pressed[touch.fingerId] = button;
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    pressed.Remove(touch.fingerId, out var down);
                    if (touch.phase == TouchPhase.Ended && button != null && down == button) button.onClick.Invoke();
                }
            }
        }
    }
}
