// Stand-in for the Unity player's message dispatch: Awake/OnEnable/OnDisable/OnDestroy by reflection, in Unity's order.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        static long s_Seq;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, int> s_Order = new Dictionary<Type, int>();

        /// <summary>[DefaultExecutionOrder(n)] of the type (0 when none): lower runs first within a step.</summary>
        internal static int ExecutionOrder(Type t)
        {
            if (!s_Order.TryGetValue(t, out int order))
                s_Order[t] = order = t.GetCustomAttribute<DefaultExecutionOrder>(false)?.order ?? 0;
            return order;
        }

        internal static int Compare(MonoBehaviour a, MonoBehaviour b)
        {
            int c = ExecutionOrder(a.GetType()).CompareTo(ExecutionOrder(b.GetType()));
            // Behaviours with the same execution order run in creation order here, which Unity
            // does not guarantee.
            return c != 0 ? c : a.m_Seq.CompareTo(b.m_Seq);
        }

        /// <summary>A message method (any access level, declared on the type or a base) with 0 or 1 parameters.</summary>
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (s_Methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length == parameters && !candidate.IsGenericMethodDefinition) { m = candidate; break; }
            return s_Methods[key] = m;
        }

        /// <summary>Sends a message; an exception is logged and does not stop the caller. Returns what the method returned.</summary>
        internal static object Call(Object target, string message, object arg = null, bool hasArg = false)
        {
            MethodInfo m = Find(target.GetType(), message, hasArg ? 1 : 0);
            if (m == null) return null;
            return Invoke(target, m, hasArg ? new[] { arg } : null);
        }

        internal static object Invoke(Object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
            catch (Exception e) { Debug.LogException(e, target); }
            return null;
        }

        /// <summary>SendMessage: every MonoBehaviour of the object (enabled or not) with the method; false if none.</summary>
        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
                MethodInfo m = Find(mb.GetType(), name, 1);
                if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                {
                    any = true;
                    Invoke(mb, m, new[] { value });
                    continue;
                }
                m = Find(mb.GetType(), name, 0);
                if (m != null) { any = true; Invoke(mb, m, null); }
            }
            return any;
        }

        // --- Creation ------------------------------------------------------------------------------------------
        internal static Component CreateComponent(Type type, GameObject go)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            c.m_Seq = ++s_Seq;
            if (c is Transform t)
            {
                Transform old = go.m_Transform;
                go.m_Transform = t;
                if (old != null)
                {
                    old.HandOverTo(t);
                    old.m_Destroyed = true;
                    go.m_Components[go.m_Components.IndexOf(old)] = t;
                    return t;
                }
            }
            go.m_Components.Add(c);
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (!Object.IsAlive(go)) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                // A RectTransform replaces the plain Transform, keeping parent and children.
                if (type.IsInstanceOfType(go.m_Transform)) return go.m_Transform;
                return CreateComponent(type, go);
            }
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                if (go.GetComponent(req.m_Type0) == null && !req.m_Type0.IsAbstract) AddComponent(go, req.m_Type0);
            Component c = CreateComponent(type, go);
            Cloner.FillNulls(c);
            if (c is MonoBehaviour mb && IsLive(go) && go.activeInHierarchy) Activate(new List<MonoBehaviour> { mb });
            return c;
        }

        /// <summary>A scene object whose messages are not held back (not a prefab asset, not being built).</summary>
        internal static bool IsLive(GameObject go) => !go.m_IsAsset && !go.m_Pending && !go.m_Destroyed;

        // --- Activation ----------------------------------------------------------------------------------------
        /// <summary>Awake (first time) then OnEnable, per behaviour, in execution order then creation order.</summary>
        internal static void Activate(List<MonoBehaviour> list)
        {
            list.Sort(Compare);
            foreach (MonoBehaviour mb in list)
            {
                if (mb.m_Destroyed || !IsLive(mb.m_GameObject) || !mb.m_GameObject.activeInHierarchy) continue;
                if (!mb.m_Awoken)
                {
                    mb.m_Awoken = true;
                    PlayerLoop.Register(mb);
                    Call(mb, "Awake");
                }
                if (mb.m_Enabled && !mb.m_OnEnabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
                {
                    mb.m_OnEnabled = true;
                    Call(mb, "OnEnable");
                }
            }
        }

        internal static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour mb && !mb.m_Destroyed) list.Add(mb);
            return list;
        }

        internal static void HierarchyActivityChanged(GameObject go, bool active)
        {
            if (!IsLive(go)) return;
            if (active)
            {
                // Particle systems with Play On Awake start when their object comes on.
                foreach (GameObject g in go.SelfAndDescendants(false))
                    foreach (Component c in g.m_Components)
                        if (c is ParticleSystem ps && !ps.m_Destroyed) ps.Awaken();
                Activate(Behaviours(go.SelfAndDescendants(false)));
                return;
            }
            foreach (MonoBehaviour mb in Behaviours(Subtree(go)))
            {
                if (mb.m_GameObject.activeInHierarchy) continue;
                PlayerLoop.StopAll(mb);
                Disable(mb);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || !IsLive(mb.m_GameObject) || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Activate(new List<MonoBehaviour> { mb });
            else Disable(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnabled) return;
            mb.m_OnEnabled = false;
            Call(mb, "OnDisable");
        }

        /// <summary>The object and all its descendants (inactive too), parents first.</summary>
        internal static List<GameObject> Subtree(GameObject go) => new List<GameObject>(go.SelfAndDescendants(true));

        // --- Destruction ---------------------------------------------------------------------------------------
        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    List<GameObject> all = Subtree(go);
                    List<MonoBehaviour> behaviours = Behaviours(all);
                    foreach (MonoBehaviour mb in behaviours) { PlayerLoop.StopAll(mb); Disable(mb); }
                    foreach (MonoBehaviour mb in behaviours)
                        if (mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
                    if (go.m_Destroyed) return;
                    Transform t = go.m_Transform;
                    if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                    else SceneRegistry.RemoveRoot(go);
                    t.m_Parent = null;
                    foreach (GameObject g in all)
                    {
                        foreach (Component c in g.m_Components) c.m_Destroyed = true;
                        g.m_Destroyed = true;
                    }
                    break;
                case Transform tr:
                    Debug.LogError("Can't destroy Transform component of '" + tr.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
                    break;
                case Component comp:
                    if (comp is MonoBehaviour m)
                    {
                        PlayerLoop.StopAll(m);
                        Disable(m);
                        if (m.m_Awoken) Call(m, "OnDestroy");
                    }
                    comp.m_Destroyed = true;
                    comp.m_GameObject?.m_Components.Remove(comp);
                    break;
                case ScriptableObject so:
                    Call(so, "OnDisable");
                    Call(so, "OnDestroy");
                    so.m_Destroyed = true;
                    ScriptableObject.s_Live.Remove(so);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
