// Stand-in for UnityEngine.ScriptableObject: data assets; Awake/OnEnable when created or loaded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> s_Live = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = Create(type);
            if (so != null) Enable(so);
            return so;
        }

        /// <summary>A new instance without messages (filled by the loader first).</summary>
        internal static ScriptableObject Create(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + type + " couldn't be created because it is not a ScriptableObject type.");
                return null;
            }
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Cloner.FillNulls(so);
            s_Live.Add(so);
            return so;
        }

        internal static void Enable(ScriptableObject so)
        {
            Lifecycle.Call(so, "Awake");
            Lifecycle.Call(so, "OnEnable");
        }
    }
}
