// Stand-in for Unity's serializer as Instantiate uses it: deep copies by Unity's field rules, references re-pointed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Which fields Unity serializes, shared by Instantiate and JsonUtility.</summary>
    internal static class SerializationRules
    {
        internal static readonly Assembly StandIns = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_Serializable = new Dictionary<Type, bool>();

        /// <summary>The engine's own bookkeeping types: their fields are copied by hand, not by these rules.</summary>
        static bool IsCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(GameObject) || t == typeof(object) || t == typeof(ValueType);

        /// <summary>Serialized fields, base classes first. The game's types follow Unity's rule (public or
        /// [SerializeField], not static/readonly/[NonSerialized]); stand-in types keep all their state.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            lock (s_Fields)
                if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (Type t = type; t != null && !IsCore(t); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType) || !IsSerializableType(f.FieldType)) continue;
                    if (t.Assembly != StandIns && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    list.Add(f);
                }
            FieldInfo[] result = list.ToArray();
            lock (s_Fields) s_Fields[type] = result;
            return result;
        }

        internal static bool IsSerializableType(Type t)
        {
            lock (s_Serializable)
                if (s_Serializable.TryGetValue(t, out bool known)) return known;
            bool ok;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) ok = true;
            else if (t.IsArray) ok = t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsList(t.GetElementType()) && IsSerializableType(t.GetElementType());
            else if (IsList(t)) ok = !t.GetGenericArguments()[0].IsArray && !IsList(t.GetGenericArguments()[0]) && IsSerializableType(t.GetGenericArguments()[0]);
            else if (t.IsInterface || t.IsAbstract || t.IsPointer || t.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(t)) ok = false;
            else ok = (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly
                || t.Assembly == StandIns && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
            lock (s_Serializable) s_Serializable[t] = ok;
            return ok;
        }

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static object New(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component)) return CloneAsset(original);

            GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copyRoot = null;
            SceneRegistry.Hold(() =>
            {
                var pairs = new List<(Component src, Component dst)>();
                foreach (GameObject src in srcRoot.SelfAndDescendants(true))
                {
                    var copy = new GameObject(src.name);
                    if (src.m_Transform.GetType() != typeof(Transform)) Lifecycle.CreateComponent(src.m_Transform.GetType(), copy);
                    copy.m_ActiveSelf = src.m_ActiveSelf;
                    copy.layer = src.layer;
                    copy.tag = src.tag;
                    copy.isStatic = src.isStatic;
                    copy.hideFlags = src.hideFlags;
                    map[src] = copy;
                    map[src.m_Transform] = copy.m_Transform;
                    pairs.Add((src.m_Transform, copy.m_Transform));
                    if (src == srcRoot) copyRoot = copy;
                    else copy.m_Transform.SetParent((Transform)map[src.m_Transform.m_Parent], false);
                    foreach (Component c in src.m_Components)
                    {
                        if (c is Transform || c.m_Destroyed) continue;
                        Component d = Lifecycle.CreateComponent(c.GetType(), copy);
                        if (c is Behaviour b) ((Behaviour)d).m_Enabled = b.m_Enabled;
                        map[c] = d;
                        pairs.Add((c, d));
                    }
                }
                foreach (var (src, dst) in pairs)
                {
                    if (src is Transform st)
                    {
                        var dt = (Transform)dst;
                        dt.m_LocalPosition = st.m_LocalPosition;
                        dt.m_LocalRotation = st.m_LocalRotation;
                        dt.m_LocalScale = st.m_LocalScale;
                    }
                    CopyFields(src, dst, map, 0);
                }
                Transform root = copyRoot.m_Transform, srcT = srcRoot.m_Transform;
                if (parent == null || worldStays)
                {
                    root.m_LocalPosition = srcT.position;
                    root.m_LocalRotation = srcT.rotation;
                }
                if (parent != null) root.SetParent(parent, worldStays);
                if (position.HasValue) root.position = position.Value;
                if (rotation.HasValue) root.rotation = rotation.Value;
                copyRoot.name = srcRoot.name + "(Clone)";
            });
            return map[original];
        }

        /// <summary>A new component or ScriptableObject: Unity keeps serializable classes, strings, lists and
        /// arrays inline, so the game's serialized fields of those kinds are never null.</summary>
        internal static void FillNulls(object obj)
        {
            foreach (FieldInfo f in SerializationRules.Fields(obj.GetType()))
                if (f.DeclaringType.Assembly != SerializationRules.StandIns && f.GetValue(obj) == null)
                    f.SetValue(obj, CopyValue(null, f.FieldType, null, 0, true));
        }

        static Object CloneAsset(Object original)
        {
            Type t = original.GetType();
            Object copy = original is ScriptableObject ? ScriptableObject.Create(t) : (Object)SerializationRules.New(t);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance) { [original] = copy };
            CopyFields(original, copy, map, 0);
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject so) ScriptableObject.Enable(so);
            return copy;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializationRules.Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth, f.DeclaringType.Assembly != SerializationRules.StandIns));
        }

        /// <summary>A serialized value's copy: objects inside the copied tree re-pointed, collections and
        /// [Serializable] classes copied (Unity stores them inline: a null one comes back empty).</summary>
        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth, bool unityRule)
        {
            if (v == null)
            {
                // Nesting past depth 7 ends the copy here with no message, and each class, array
                // or list level adds one. Unity's serializer instead stops at its depth limit of
                // 10 and logs a warning when that limit is exceeded.
                if (!unityRule || depth > 7 || typeof(Object).IsAssignableFrom(declared)) return null;
                if (declared == typeof(string)) return "";
                if (declared.IsArray) return Array.CreateInstance(declared.GetElementType(), 0);
                return declared.IsClass ? SerializationRules.New(declared) : null;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (v is Array a)
            {
                Type et = t.GetElementType();
                Array copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1, unityRule), i);
                return copy;
            }
            if (SerializationRules.IsList(t))
            {
                Type et = t.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) copy.Add(CopyValue(e, et, map, depth + 1, unityRule));
                return copy;
            }
            if (depth > 7) return t.IsValueType ? v : null;
            object result = SerializationRules.New(t);
            if (t.IsValueType) result = v;
            CopyFields(v, result, map, depth + 1);
            return result;
        }
    }
}
