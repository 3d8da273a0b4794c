// Stand-in for UnityEngine.Camera, Screen and Ray: screen <-> viewport <-> world conversions around the camera's
// transform (orthographic by default, as in a 2D project; perspective when orthographic is false). Nothing is drawn.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>A phone in portrait.</summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public struct Ray
    {
        Vector3 m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
        public override string ToString() => $"Origin: {origin}, Dir: {m_Direction}";
    }

    public class Camera : Behaviour
    {
        [field: SerializeField] public bool orthographic { get; set; } = true;
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;
        [field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
        float? m_Aspect;
        public float aspect { get => m_Aspect ?? (float)pixelWidth / pixelHeight; set => m_Aspect = value; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // Half the view's height at distance z in front of the camera.
        float HalfHeight(float z) => orthographicSize;

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            var local = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float h = HalfHeight(local.z);
            if (h == 0f) h = float.Epsilon;
            return new Vector3(local.x / (2f * h * aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
        public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreenPoint(WorldToViewportPoint(w));

        /// <summary>From the near plane under the screen point, along the view (orthographic) or away from the eye.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            Vector3 forward = transform.rotation * Vector3.forward;
            return new Ray(origin, forward);
        }
    }
}
