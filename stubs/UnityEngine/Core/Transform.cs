// Stand-in for UnityEngine.Transform: the hierarchy and its position/rotation/scale (world values through the parents).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        protected Transform() { }

        public bool hasChanged { get; set; }
        public int hierarchyCapacity { get; set; } = 1;

        // --- Hierarchy -----------------------------------------------------------------------------------------
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            for (Transform t = p; t != null; t = t.m_Parent)
                if (t == this) { Debug.LogError("Cannot set the parent of '" + name + "' to itself or a child of it."); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else SceneRegistry.RemoveRoot(gameObject);
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
                SceneRegistry.SetScene(gameObject, p.gameObject.m_Scene, p.gameObject.m_IsAsset);
            }
            else SceneRegistry.AddRoot(gameObject);
            if (worldPositionStays)
            {
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                rotation = rot;
                position = pos;
            }
            hasChanged = true;
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive) Lifecycle.HierarchyActivityChanged(gameObject, isActive);
        }
        static float Div(float a, float b) => b == 0f ? a : a / b;

        public void SetSiblingIndex(int index)
        {
            if (m_Parent != null) Move(m_Parent.m_Children, this, index);
            else if (gameObject.m_Scene != null) Move(gameObject.m_Scene.roots, gameObject, index);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        static void Move<T>(List<T> list, T item, int index)
        {
            list.Remove(item);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), item);
        }

        /// <summary>A child by name or "a/b" path (inactive ones too); ".." goes up.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part == "..") { t = t.m_Parent; if (t == null) return null; continue; }
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children)
                    if (c.name == part && !c.m_Destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        /// <summary>
        /// Enumerates a copy of the children taken when the loop starts, so reparenting children
        /// inside a foreach still visits every original child here. Unity's enumerator reads the
        /// live child list by index, so it can skip children that are moved out during the loop.
        /// </summary>
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        // --- Local and world values ----------------------------------------------------------------------------
        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = Quaternion.Normalize(value); hasChanged = true; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }

        public Vector3 position
        {
            get { return m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
            set { localPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
        }
        public Quaternion rotation
        {
            get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
            set { localRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Multiplies the scales along the chain axis by axis and ignores rotations. For example, a
        /// child rotated 90 degrees about z under a parent scaled (2, 1, 1) reports (2, 1, 1) here.
        /// Unity derives lossyScale from the world matrix, so it reports about (1, 2, 1).
        /// SetParent's worldPositionStays step divides by this same value.
        /// </summary>
        public Vector3 lossyScale => m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale;

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.rotation = rotation; this.position = position; }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent != null ? m_Parent.TransformPoint(local) : local;
        }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = m_Parent != null ? m_Parent.InverseTransformPoint(p) : p;
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }
        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

        /// <summary>Copies this transform's local values, parent and children into a replacement (RectTransform).</summary>
        internal void HandOverTo(Transform next)
        {
            next.m_LocalPosition = m_LocalPosition;
            next.m_LocalRotation = m_LocalRotation;
            next.m_LocalScale = m_LocalScale;
            next.m_Parent = m_Parent;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = next;
            foreach (Transform c in m_Children) { c.m_Parent = next; next.m_Children.Add(c); }
            m_Children.Clear();
            m_Parent = null;
        }
    }

    /// <summary>
    /// Only the message constructor exists here; Unity's UnityException also has a parameterless
    /// one and one that takes an inner exception.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
