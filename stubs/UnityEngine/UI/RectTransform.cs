// Stand-in for UnityEngine.RectTransform: a Transform with a rectangle (anchors, pivot, size, anchored position) worked
// out from its parent's rectangle as uGUI does; anchoredPosition is kept in the Transform's localPosition.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f), m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get => m_AnchorMin; set { Vector2 p = anchoredPosition; m_AnchorMin = value; anchoredPosition = p; } }
        public Vector2 anchorMax { get => m_AnchorMax; set { Vector2 p = anchoredPosition; m_AnchorMax = value; anchoredPosition = p; } }
        public Vector2 pivot { get => m_Pivot; set { Vector2 p = anchoredPosition; m_Pivot = value; anchoredPosition = p; } }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        /// <summary>The pivot's position relative to the anchors' reference point.</summary>
        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorReference();
            set { Vector2 r = AnchorReference(); localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
        }

        /// <summary>The rectangle in local space, relative to the pivot.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = Vector2.Scale(ParentRect().size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        Rect ParentRect() => parent is RectTransform p ? p.rect : default;

        Vector2 AnchorReference()
        {
            Rect pr = ParentRect();
            return pr.min + Vector2.Scale(pr.size, m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot));
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }

        /// <summary>A root canvas's rectangle follows the screen.</summary>
        internal void DriveAsRoot(Vector2 size)
        {
            m_AnchorMin = m_AnchorMax = Vector2.zero;
            m_Pivot = new Vector2(0.5f, 0.5f);
            m_SizeDelta = size;
        }

        /// <summary>The screen area the rectangle covers, seen through the root canvas's camera (none: screen space overlay).</summary>
        internal Rect ScreenRect(Canvas root)
        {
            Camera cam = root == null ? null : root.EventCamera;
            var corners = new Vector3[4];
            GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = -min;
            foreach (Vector3 w in corners)
            {
                Vector2 s = cam == null ? (Vector2)w : (Vector2)cam.WorldToScreenPoint(w);
                min = Vector2.Min(min, s);
                max = Vector2.Max(max, s);
            }
            return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
        }
    }
}
