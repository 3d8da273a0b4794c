// Stand-in for Unity's 3D physics queries: Physics.Raycast against the box colliders of active objects, filtered by layer mask.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        protected Collider() { StandInLoop.colliders.Add(this); }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>Distance along the ray (unit direction) to where it enters the shape, if within maxDistance.</summary>
        internal abstract bool Cast(Vector3 origin, Vector3 direction, float maxDistance, out float distance);
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        // Slab test in the box's local space; the ray stays parameterised by world distance.
        internal override bool Cast(Vector3 origin, Vector3 direction, float maxDistance, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(origin);
            Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
            Vector3 min = m_Center - m_Size * 0.5f, max = m_Center + m_Size * 0.5f;
            // Because tMin starts at zero, an origin inside the box gives a hit at distance 0,
            // whereas Unity's Raycast does not detect colliders that contain the ray's origin.
            float tMin = 0f, tMax = maxDistance;
            distance = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = o[axis], da = d[axis];
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < min[axis] || oa > max[axis]) return false;
                    continue;
                }
                float t1 = (min[axis] - oa) / da, t2 = (max[axis] - oa) / da;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            distance = tMin;
            return true;
        }
    }

    /// <summary>
    /// Unity's RaycastHit also reports normal, rigidbody, triangle and texture data; this stub
    /// fills only point, distance and collider.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest enabled collider (triggers too, as queriesHitTriggers) on an active object whose layer is in the mask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            var dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = float.PositiveInfinity;
            foreach (var c in StandInLoop.colliders.ToArray())
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || c.gameObject.m_IsAsset) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                if (c.Cast(origin, dir, maxDistance, out d) && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { point = origin + dir * d, distance = d, collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
