// Stand-in for Unity's 2D physics (Box2D): colliders as world-space polygons, rigidbodies moved by velocity and gravity,
// ray/line/area queries filtered by layer mask, and trigger messages (OnTriggerEnter2D/Exit2D) sent once a frame.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;

        protected Collider2D() { StandInLoop.colliders2D.Add(this); StandInLoop.Ensure(); }

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>The shape's outline in local space, before offset and transform.</summary>
        internal abstract Vector2[] LocalPoints();

        internal Vector2[] WorldPoints()
        {
            var local = LocalPoints();
            var world = new Vector2[local.Length];
            var t = transform;
            for (int i = 0; i < local.Length; i++) world[i] = t.TransformPoint(m_Offset + local[i]);
            return world;
        }

        // Live, enabled and in an active hierarchy (not a prefab asset).
        internal bool Simulated { get { return this != null && isActiveAndEnabled && !gameObject.m_IsAsset; } }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override Vector2[] LocalPoints()
        {
            float x = m_Size.x / 2, y = m_Size.y / 2;
            return new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        public Vector2[] points { get { return (Vector2[])m_Points.Clone(); } set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        internal override Vector2[] LocalPoints() { return m_Points; }
    }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    /// <summary>Moves its transform by velocity each frame; a Dynamic body also falls with gravity times gravityScale.</summary>
    public class Rigidbody2D : Component
    {
        [SerializeField] RigidbodyType2D m_BodyType;
        [SerializeField] float m_GravityScale = 1f;

        public Rigidbody2D() { StandInLoop.bodies2D.Add(this); StandInLoop.Ensure(); }

        public Vector2 velocity { get; set; }
        public bool isKinematic { get { return m_BodyType == RigidbodyType2D.Kinematic; } set { m_BodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
        public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }

        /// <summary>
        /// This stub only adds gravity to velocity and moves the transform by it. Bodies pass
        /// through solid colliders and feel no drag or mass, whereas Unity's physics resolves
        /// collisions between them.
        /// </summary>
        internal void Step(float dt)
        {
            if (m_BodyType == RigidbodyType2D.Static) return;
            if (m_BodyType == RigidbodyType2D.Dynamic) velocity += Physics2D.gravity * m_GravityScale * dt;
            if (velocity != Vector2.zero) transform.position += (Vector3)(velocity * dt);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        /// <summary>
        /// Fixed and internal in this stub, so scripts can't change gravity; in Unity,
        /// Physics2D.gravity is a public property that defaults to (0, -9.81) and can be set.
        /// </summary>
        internal static readonly Vector2 gravity = new Vector2(0f, -9.81f);

        static IEnumerable<Collider2D> Candidates(int layerMask)
        {
            foreach (var c in StandInLoop.colliders2D.ToArray())
                if (c.Simulated && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }

        /// <summary>The nearest collider along the ray; one that holds the origin is hit at distance 0; a zero direction tests the origin point only.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var dir = direction.normalized;
            if (dir == Vector2.zero) distance = 0f;
            var best = new RaycastHit2D();
            float bestDist = float.PositiveInfinity;
            foreach (var c in Candidates(layerMask))
            {
                float d;
                if (Geometry2D.Cast(c.WorldPoints(), origin, dir, distance, out d) && d < bestDist)
                {
                    bestDist = d;
                    best = new RaycastHit2D { collider = c, point = origin + dir * d, distance = d };
                }
            }
            return best;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, Vector2.Distance(start, end), layerMask);
        }

        /// <summary>Every collider overlapping the box with corners pointA and pointB.</summary>
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
        {
            Vector2 min = Vector2.Min(pointA, pointB), max = Vector2.Max(pointA, pointB);
            var box = new[] { min, new Vector2(max.x, min.y), max, new Vector2(min.x, max.y) };
            var found = new List<Collider2D>();
            foreach (var c in Candidates(layerMask))
                if (Geometry2D.Overlap(c.WorldPoints(), box)) found.Add(c);
            return found.ToArray();
        }

    }

    // Polygon maths on world-space outlines.
    internal static class Geometry2D
    {
        public static bool Contains(Vector2[] poly, Vector2 p)
        {
            if (poly.Length < 3) return false;
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                Vector2 a = poly[i], b = poly[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            if (inside) return true;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if (OnSegment(poly[j], poly[i], p)) return true;
            return false;
        }

        static bool OnSegment(Vector2 a, Vector2 b, Vector2 p)
        {
            float cross = (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
            if (Math.Abs(cross) > 1e-6f) return false;
            return p.x >= Math.Min(a.x, b.x) - 1e-6f && p.x <= Math.Max(a.x, b.x) + 1e-6f
                && p.y >= Math.Min(a.y, b.y) - 1e-6f && p.y <= Math.Max(a.y, b.y) + 1e-6f;
        }

        // Ray (unit dir) against the outline: distance to the first edge crossed within maxDist.
        public static bool Cast(Vector2[] poly, Vector2 origin, Vector2 dir, float maxDist, out float dist)
        {
            dist = 0f;
            if (poly.Length < 3) return false;
            if (Contains(poly, origin)) return true;
            if (dir == Vector2.zero) return false;
            bool hit = false;
            dist = float.PositiveInfinity;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                Vector2 a = poly[j], e = poly[i] - poly[j];
                float den = dir.x * e.y - dir.y * e.x;
                if (Math.Abs(den) < 1e-12f) continue;
                Vector2 ao = a - origin;
                float t = (ao.x * e.y - ao.y * e.x) / den;
                float u = (ao.x * dir.y - ao.y * dir.x) / den;
                if (t >= 0f && t <= maxDist && u >= 0f && u <= 1f && t < dist)
                {
                    dist = t; hit = true;
                }
            }
            if (!hit) dist = 0f;
            return hit;
        }

        public static bool Overlap(Vector2[] p, Vector2[] q)
        {
            if (p.Length < 3 || q.Length < 3) return false;
            foreach (var v in p) if (Contains(q, v)) return true;
            foreach (var v in q) if (Contains(p, v)) return true;
            for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
                for (int k = 0, l = q.Length - 1; k < q.Length; l = k++)
                    if (SegmentsCross(p[j], p[i], q[l], q[k])) return true;
            return false;
        }

        static bool SegmentsCross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Cross(c, d, a), d2 = Cross(c, d, b), d3 = Cross(a, b, c), d4 = Cross(a, b, d);
            return ((d1 > 0) != (d2 > 0)) && ((d3 > 0) != (d4 > 0)) && d1 != 0 && d2 != 0 && d3 != 0 && d4 != 0;
        }

        static float Cross(Vector2 o, Vector2 a, Vector2 b) { return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x); }
    }
}
