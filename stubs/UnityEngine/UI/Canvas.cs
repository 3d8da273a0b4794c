// Stand-in for UnityEngine.Canvas, CanvasGroup and RenderMode. A root canvas is placed like uGUI does: over the whole
// screen in pixels (overlay, or camera mode without a camera), or in front of its camera at planeDistance.
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode;
        [SerializeField] Camera m_WorldCamera;

        public RenderMode renderMode { get => m_RenderMode; set { m_RenderMode = value; DriveRoot(); } }
        public Camera worldCamera { get => m_WorldCamera; set { m_WorldCamera = value; DriveRoot(); } }
        [field: SerializeField] public float planeDistance { get; set; } = 100f;
        [field: SerializeField] public bool overrideSorting { get; set; }
        [field: SerializeField] public int sortingOrder { get; set; }
        [field: SerializeField] public string sortingLayerName { get; set; } = "Default";

        public bool isRootCanvas => ParentCanvas() == null;

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Canvas c = ParentCanvas(); c != null; c = c.ParentCanvas()) root = c;
                return root;
            }
        }

        Canvas ParentCanvas()
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null) return c;
            }
            return null;
        }

        /// <summary>The camera the canvas is seen through; null means screen pixels (overlay).</summary>
        internal Camera EventCamera =>
            m_RenderMode == RenderMode.ScreenSpaceOverlay ? null
            : m_WorldCamera != null ? m_WorldCamera
            : m_RenderMode == RenderMode.WorldSpace ? Camera.main : null;

        /// <summary>Places a root canvas (not in world space): done when its mode or camera is set and before each UI raycast.</summary>
        internal void DriveRoot()
        {
            if (m_RenderMode == RenderMode.WorldSpace || !(transform is RectTransform rt) || !isRootCanvas) return;
            rt.DriveAsRoot(new Vector2(Screen.width, Screen.height));
            Camera cam = EventCamera;
            if (cam == null)
            {
                rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                rt.rotation = Quaternion.identity;
                rt.localScale = Vector3.one;
                return;
            }
            float scale = 2f * cam.orthographicSize / Screen.height;
            rt.rotation = cam.transform.rotation;
            rt.position = cam.transform.position + cam.transform.rotation * new Vector3(0f, 0f, planeDistance);
            rt.localScale = new Vector3(scale, scale, scale);
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;

        /// <summary>Whether the enabled CanvasGroups on the object and its parents let Selectables be used.</summary>
        internal static bool AllowsInteraction(Transform t)
        {
            for (; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.interactable) return false;
            return true;
        }
    }
}
