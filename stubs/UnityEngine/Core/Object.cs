// Stand-in for UnityEngine.Object: names, ids, Unity's null semantics, Instantiate, Destroy, FindObject(s)OfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_NextId;
        int m_InstanceID;
        string m_Name = "";
        /// <summary>Set once the object is destroyed: it then compares equal to null.</summary>
        internal bool m_Destroyed;

        public HideFlags hideFlags { get; set; }

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        /// <summary>
        /// The ID is handed out on the first call, counting down from -1, rather than when the
        /// object is made as in Unity, so IDs here follow the order of first queries.
        /// </summary>
        public int GetInstanceID() => m_InstanceID != 0 ? m_InstanceID : (m_InstanceID = --s_NextId);
        public override int GetHashCode() => GetInstanceID();
        public override bool Equals(object other) => this == (other as Object) && (other == null || other is Object);
        public override string ToString() => IsAlive(this) ? name + " (" + GetType().FullName + ")" : "null";

        internal static bool IsAlive(Object o) => (object)o != null && !o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !IsAlive(x), yNull = !IsAlive(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => IsAlive(exists);

        // --- Instantiate ---------------------------------------------------------------------------------------
        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, true, position, rotation);

        // --- Destroy -------------------------------------------------------------------------------------------
        /// <summary>Destroys the object at the end of the frame (or once t seconds of game time have passed).</summary>
        public static void Destroy(Object obj, float t) => PlayerLoop.QueueDestroy(obj, t);
        public static void Destroy(Object obj) => PlayerLoop.QueueDestroy(obj, 0f);
        public static void DestroyImmediate(Object obj) => Lifecycle.DestroyNow(obj);

        /// <summary>Moves the object's root to the "DontDestroyOnLoad" scene: it survives single scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsAlive(go) || go.m_IsAsset) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            SceneRegistry.MoveRoot(go, SceneRegistry.DontDestroy);
        }

        // --- Find ----------------------------------------------------------------------------------------------
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = FindObjectsOfType(typeof(T));
            var result = new T[found.Length];
            Array.Copy(found, result, found.Length);
            return result;
        }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindLive(type)) return o;
            return null;
        }
        public static Object[] FindObjectsOfType(Type type) => new List<Object>(FindLive(type)).ToArray();

        /// <summary>Active scene objects (DontDestroyOnLoad ones too) and live ScriptableObjects of the type.</summary>
        static IEnumerable<Object> FindLive(Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsInterface || type == typeof(Object))
            {
                foreach (GameObject go in SceneRegistry.AllLiveGameObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    if (type.IsInstanceOfType(go)) yield return go;
                    foreach (Component c in go.m_Components.ToArray())
                        if (type.IsInstanceOfType(c) && IsAlive(c)) yield return c;
                }
            }
            if (!typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
                foreach (ScriptableObject so in ScriptableObject.s_Live.ToArray())
                    if (type.IsInstanceOfType(so) && IsAlive(so)) yield return so;
        }
    }
}
