// Stand-in for Slate's animation data (AnimationDataCollection, AnimatedParameter): curves that drive a member of a component on the target object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Slate
{
    [Serializable]
    public class AnimationDataCollection
    {
        public List<AnimatedParameter> animatedParameters = new List<AnimatedParameter>();

        public AnimationCurve[] GetCurves()
        {
            return animatedParameters.Where(p => p != null && p.curves != null).SelectMany(p => p.curves).ToArray();
        }

        public void SetAnimatedParameterTargetObject(GameObject target) { foreach (var p in animatedParameters) if (p != null) p.SetTarget(target); }

        /// <summary>Records the current values (components without a curve keep them).</summary>
        public void SetSnapshot() { foreach (var p in animatedParameters) if (p != null) p.SetSnapshot(); }

        public void Evaluate(float time, float previousTime) { foreach (var p in animatedParameters) if (p != null) p.Evaluate(time); }
    }

    /// <summary>One animated member: parameterName on the component named declaringTypeName (or the GameObject), on the
    /// target or its child at transformHierarchyPath; one curve per component (float 1, Vector2 2, Vector3/rotation 3, Color 4).</summary>
    [Serializable]
    public class AnimatedParameter
    {
        public string parameterName;
        public string declaringTypeName;
        public string transformHierarchyPath;
        public bool enabled = true;
        public AnimationCurve[] curves = new AnimationCurve[0];

        [NonSerialized] object target;
        [NonSerialized] MemberInfo member;
        [NonSerialized] float[] snapshot;

        Type ValueType { get { return member is PropertyInfo p ? p.PropertyType : ((FieldInfo)member).FieldType; } }

        internal void SetTarget(GameObject go)
        {
            target = null; member = null;
            if (go == null || string.IsNullOrEmpty(parameterName)) return;
            var t = string.IsNullOrEmpty(transformHierarchyPath) ? go.transform : go.transform.Find(transformHierarchyPath);
            if (t == null) return;
            string type = declaringTypeName ?? "";
            target = type == "GameObject" || type == "UnityEngine.GameObject" ? (object)t.gameObject
                : t.GetComponents<Component>().FirstOrDefault(c => c != null && (c.GetType().FullName == type || c.GetType().Name == type));
            if (target == null) return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            member = (MemberInfo)target.GetType().GetProperty(parameterName, flags) ?? target.GetType().GetField(parameterName, flags);
            if (member == null) target = null;
        }

        internal void SetSnapshot() { snapshot = target == null ? null : ToFloats(Get()); }

        internal void Evaluate(float time)
        {
            if (!enabled || target == null || curves == null || curves.Length == 0) return;
            var values = snapshot != null ? (float[])snapshot.Clone() : ToFloats(Get());
            for (int i = 0; i < values.Length && i < curves.Length; i++) if (curves[i] != null) values[i] = curves[i].Evaluate(time);
            Set(FromFloats(values));
        }

        object Get() { return member is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)member).GetValue(target); }

        void Set(object value)
        {
            if (member is PropertyInfo p) p.SetValue(target, value);
            else ((FieldInfo)member).SetValue(target, value);
        }

        static float[] ToFloats(object v)
        {
            switch (v)
            {
                case float f: return new[] { f };
                case int i: return new[] { (float)i };
                case bool b: return new[] { b ? 1f : 0f };
                case Vector2 v2: return new[] { v2.x, v2.y };
                case Vector3 v3: return new[] { v3.x, v3.y, v3.z };
                case Quaternion q: var e = q.eulerAngles; return new[] { e.x, e.y, e.z };
                case Color c: return new[] { c.r, c.g, c.b, c.a };
                default: return new float[0];
            }
        }

        object FromFloats(float[] f)
        {
            var type = ValueType;
            if (type == typeof(float)) return f[0];
            if (type == typeof(int)) return (int)Math.Round(f[0]);
            if (type == typeof(bool)) return f[0] >= 0.5f;
            if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
            if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
            if (type == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], f[2]);
            if (type == typeof(Color)) return new Color(f[0], f[1], f[2], f[3]);
            return Get();
        }
    }
}
