// Stand-in for UnityEngine.Resources: files under Engine.ResourcesRoot (TextAsset, ScriptableObject from JSON),
// prefabs from the start's registry, and blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] ScriptableExtensions = { ".json", ".asset", ".txt" };
        static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        internal static void ResetState()
        {
            s_PrefabBuilders.Clear();
            s_Prefabs.Clear();
            s_Cache.Clear();
        }

        static string Key(string path) => path.Replace('\\', '/').Trim('/').ToLowerInvariant();

        internal static void RegisterPrefab(string path, Func<GameObject> build)
        {
            s_PrefabBuilders[Key(path)] = build;
            s_Prefabs.Remove(Key(path));
        }

        static GameObject Prefab(string key)
        {
            if (s_Prefabs.TryGetValue(key, out GameObject go) && go != null) return go;
            if (!s_PrefabBuilders.TryGetValue(key, out Func<GameObject> build)) return null;
            go = Engine.Prefab(build);
            s_Prefabs[key] = go;
            return go;
        }

        // --- Files ---------------------------------------------------------------------------------------------
        /// <summary>The file a Resources path names: no extension, case-insensitive like Unity's, one of the given extensions.</summary>
        static string FindFile(string path, string[] extensions)
        {
            string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
            string dir = DirectoryOf(string.Join("/", parts, 0, parts.Length - 1));
            if (dir == null) return null;
            foreach (string f in Directory.GetFiles(dir))
                if (string.Equals(Path.GetFileNameWithoutExtension(f), parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase)
                    && Array.IndexOf(extensions, Path.GetExtension(f).ToLowerInvariant()) >= 0)
                    return f;
            return null;
        }

        static bool IsText(string file) => Array.IndexOf(TextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;

        static string LastPart(string path) => path.Replace('\\', '/').TrimEnd('/').Split('/')[^1];

        static bool IsArt(Type t) => typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !t.IsAbstract
            && !typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t)
            && !typeof(ScriptableObject).IsAssignableFrom(t) && t != typeof(TextAsset);

        /// <summary>Loads one asset of the type; null when there is none (a missing art asset is a placeholder).
        /// A known file (LoadAll) saves the search.</summary>
        static Object LoadTyped(string path, Type type, string knownFile = null)
        {
            if (path == null) return null;
            string key = Key(path);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
            {
                GameObject prefab = Prefab(key);
                if (prefab != null) return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
                if (type != typeof(Object)) return null;
                // An untyped Load that finds no prefab looks only for a text file, so a path
                // naming an image or other art file gives null here. Unity's untyped
                // Resources.Load returns whatever asset is at the path. The untyped LoadAll below
                // likewise turns up only prefabs and text files.
                type = typeof(TextAsset);
            }
            // One object per asset file, whatever type it is asked as (a ScriptableObject by its base class too).
            Type cacheType = typeof(ScriptableObject).IsAssignableFrom(type) ? typeof(ScriptableObject) : type;
            if (s_Cache.TryGetValue((key, cacheType), out Object cached) && cached != null)
                return type.IsInstanceOfType(cached) ? cached : null;
            Object asset = null;
            if (type == typeof(TextAsset))
            {
                string file = knownFile ?? FindFile(path, TextExtensions);
                if (file != null && IsText(file)) asset = new TextAsset(LastPart(path), File.ReadAllBytes(file));
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string file = knownFile ?? FindFile(path, ScriptableExtensions);
                if (file != null && Array.IndexOf(ScriptableExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                    asset = LoadScriptable(file, type, LastPart(path));
            }
            else if (IsArt(type) && (knownFile == null || !IsText(knownFile)))
            {
                // The placeholder is made without looking for any file, so asking for an art type
                // on a path with no asset still gives a blank object named after the path's last
                // part, where Unity returns null.
                asset = (Object)SerializationRules.New(type);
                asset.name = LastPart(path);
            }
            if (asset != null) s_Cache[(key, cacheType)] = asset;
            return asset;
        }

        /// <summary>A ScriptableObject from its JSON fields. As a Unity asset knows its script, a top-level
        /// "m_Script" names the concrete class (needed when the asked type is a base class).</summary>
        static ScriptableObject LoadScriptable(string file, Type type, string name)
        {
            string json = File.ReadAllText(file);
            var script = (Newtonsoft.Json.Linq.JObject.Parse(json)["m_Script"] as Newtonsoft.Json.Linq.JValue)?.Value as string;
            if (script != null)
            {
                Type concrete = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script, false))
                    .FirstOrDefault(c => c != null && type.IsAssignableFrom(c));
                if (concrete == null) return null;
                type = concrete;
            }
            ScriptableObject so = ScriptableObject.Create(type);
            if (so == null) return null;
            try { JsonUtility.FromAssetJson(json, so); }
            catch (Exception e)
            {
                Debug.LogError("Resources: " + file + " is not a " + type.Name + ": " + e.Message);
                ScriptableObject.s_Live.Remove(so);
                return null;
            }
            so.name = name;
            ScriptableObject.Enable(so);
            return so;
        }

        public static Object Load(string path) => LoadTyped(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance) => LoadTyped(path, systemTypeInstance);
        public static T Load<T>(string path) where T : Object => LoadTyped(path, typeof(T)) as T;

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T)))
                if (o is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>Every asset of the type in the folder and its subfolders.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var result = new List<Object>();
            string prefix = Key(path);
            if (prefix.Length > 0) prefix += "/";
            if (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance == typeof(Object))
            {
                var keys = new List<string>(s_PrefabBuilders.Keys);
                keys.Sort(StringComparer.Ordinal);
                foreach (string k in keys)
                    if (k.StartsWith(prefix))
                    {
                        Object o = LoadTyped(k, systemTypeInstance);
                        if (o != null) result.Add(o);
                    }
                if (systemTypeInstance != typeof(Object)) return result.ToArray();
            }
            string dir = DirectoryOf(path);
            if (dir == null) return result.ToArray();
            var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            var seen = new HashSet<string>();
            foreach (string f in files)
            {
                if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                string rel = Path.GetRelativePath(Engine.ResourcesRoot, f).Replace('\\', '/');
                string assetPath = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                if (!seen.Add(assetPath.ToLowerInvariant())) continue;
                Type t = systemTypeInstance == typeof(Object) ? typeof(TextAsset) : systemTypeInstance;
                Object o = LoadTyped(assetPath, t, f);
                if (o != null) result.Add(o);
            }
            return result.ToArray();
        }

        static string DirectoryOf(string path)
        {
            string dir = Engine.ResourcesRoot;
            foreach (string part in path.Replace('\\', '/').Trim('/').Split('/'))
            {
                if (part.Length == 0) continue;
                if (!Directory.Exists(dir)) return null;
                string next = null;
                foreach (string d in Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                if (next == null) return null;
                dir = next;
            }
            return Directory.Exists(dir) ? dir : null;
        }

        /// <summary>
        /// This completes at once and releases nothing, whereas Unity frees the assets nothing
        /// references before its operation completes.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

    }
}
