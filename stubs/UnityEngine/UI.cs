// Stand-in for Unity's UI layer (UnityEngine.UI Text/Image, RectTransform, CanvasGroup, Canvas) and
// UnityEngine.Rendering.SortingGroup: plain value holders; nothing is laid out or drawn.
namespace UnityEngine
{
    // anchoredPosition maps onto localPosition x/y; rect is sizeDelta around a centred pivot.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class CanvasGroup : Behaviour { public float alpha { get; set; } = 1; }

    public class Canvas : Behaviour { public Camera worldCamera { get; set; } }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        // UI objects always carry a RectTransform in Unity; add one if the scene built a plain Transform.
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
    }

    public class Text : Graphic { public string text { get; set; } = ""; }

    public class Image : Graphic { public Sprite sprite { get; set; } }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour { public int sortingOrder { get; set; } }
}
