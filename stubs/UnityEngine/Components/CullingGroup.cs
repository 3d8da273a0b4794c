// Stand-in for UnityEngine.CullingGroup: once a frame, tests each bounding sphere against the target camera's view and
// reports the spheres whose visibility changed through onStateChanged.
using System;

namespace UnityEngine
{
    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;
        public BoundingSphere(Vector3 pos, float rad) { position = pos; radius = rad; }
    }

    /// <summary>
    /// Unity's event also has hasBecomeInvisible, currentDistance and previousDistance; this stub
    /// carries only index and the two visibility flags.
    /// </summary>
    public struct CullingGroupEvent
    {
        public int index { get; internal set; }
        public bool isVisible { get; internal set; }
        public bool wasVisible { get; internal set; }
        public bool hasBecomeVisible { get { return isVisible && !wasVisible; } }
    }

    public class CullingGroup : IDisposable
    {
        public delegate void StateChanged(CullingGroupEvent sphere);

        BoundingSphere[] spheres;
        bool[] visible = new bool[0];
        int count;

        public CullingGroup() { StandIn.StandInLoop.cullingGroups.Add(this); StandIn.StandInLoop.Ensure(); }

        public Camera targetCamera { get; set; }
        public StateChanged onStateChanged { get; set; }

        public void SetBoundingSpheres(BoundingSphere[] array)
        {
            spheres = array;
            count = array == null ? 0 : array.Length;
        }

        public void SetBoundingSphereCount(int count) { this.count = count; }

        public void Dispose()
        {
            StandIn.StandInLoop.cullingGroups.Remove(this);
            spheres = null;
            onStateChanged = null;
        }

        // Without a camera every sphere counts as visible; a camera that is off or gone culls nothing this frame.
        internal void Cull()
        {
            if (spheres == null) return;
            var cam = targetCamera;
            if ((object)cam != null && (cam == null || !cam.isActiveAndEnabled)) return;
            int n = Math.Min(count, spheres.Length);
            if (visible.Length < n) Array.Resize(ref visible, n);
            for (int i = 0; i < n && spheres != null; i++)
            {
                bool now = cam == null || InView(cam, spheres[i]);
                if (now == visible[i]) continue;
                var e = new CullingGroupEvent { index = i, isVisible = now, wasVisible = visible[i] };
                visible[i] = now;
                if (onStateChanged == null) continue;
                try { onStateChanged(e); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        /// <summary>
        /// Tests the sphere against an axis-aligned world XY rectangle that the viewport spans at
        /// the sphere's depth along world Z, with no near or far plane; Unity culls against the
        /// camera's full view frustum.
        /// </summary>
        static bool InView(Camera cam, BoundingSphere s)
        {
            float depth = s.position.z - cam.transform.position.z;
            Vector3 a = cam.ViewportToWorldPoint(new Vector3(0f, 0f, depth)), b = cam.ViewportToWorldPoint(new Vector3(1f, 1f, depth));
            float minX = Math.Min(a.x, b.x), maxX = Math.Max(a.x, b.x), minY = Math.Min(a.y, b.y), maxY = Math.Max(a.y, b.y);
            float dx = Math.Max(Math.Max(minX - s.position.x, 0f), s.position.x - maxX);
            float dy = Math.Max(Math.Max(minY - s.position.y, 0f), s.position.y - maxY);
            return dx * dx + dy * dy <= s.radius * s.radius;
        }
    }
}
