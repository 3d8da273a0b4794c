// Stand-in for Unity's AssetBundleManager sample (AssetBundles) and UnityEngine.AssetBundle: a bundle is a local folder of asset files under the Resources root.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// A loaded bundle: the folder &lt;Resources root&gt;/&lt;source directory&gt;/&lt;bundle name&gt;/. Its assets are the files
    /// in it, named without extension (case-insensitive): JSON into a ScriptableObject type (JsonUtility's rules) or text
    /// into a TextAsset.
    /// </summary>
    public class AssetBundle : Object
    {
        private readonly string folder;
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal AssetBundle(string bundleName, string folder) { name = bundleName; this.folder = folder; }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            string key = type.FullName + "|" + name.ToLowerInvariant();
            Object asset;
            if (loaded.TryGetValue(key, out asset)) return asset;
            string file = Directory.EnumerateFiles(folder)
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            if (file == null) return null;
            string text = File.ReadAllText(file);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(text, so);
                asset = so;
            }
            else if (type.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(text);
            else return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            return loaded[key] = asset;
        }
    }
}

namespace AssetBundles
{
    using UnityEngine;
    using Object = UnityEngine.Object;

    public class LoadedAssetBundle
    {
        public AssetBundle m_AssetBundle;
        public int m_ReferencedCount;

        public LoadedAssetBundle(AssetBundle assetBundle) { m_AssetBundle = assetBundle; m_ReferencedCount = 1; }
    }

    /// <summary>An operation a coroutine can yield: it runs until IsDone().</summary>
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current { get { return null; } }
        public bool MoveNext() { return !IsDone(); }
        public void Reset() { }
        public abstract bool IsDone();
    }

    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        public abstract T GetAsset<T>() where T : Object;
    }

    /// <summary>Loads one asset of a bundle; a missing bundle or asset gives a null asset.</summary>
    internal sealed class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        private readonly Object asset;

        internal AssetBundleLoadAssetOperationFull(string bundleName, string assetName, Type type)
        {
            string error;
            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(bundleName, out error);
            if (bundle != null) asset = bundle.m_AssetBundle.LoadAsset(assetName, type);
            else Debug.LogError(error);
        }

        public override bool IsDone() { return true; }
        public override T GetAsset<T>() { return asset as T; }
    }

    /// <summary>The manifest of the bundles: here, the bundles are the folders of the source directory.</summary>
    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperation
    {
        public override bool IsDone() { return true; }
        public override T GetAsset<T>() { return null; }
    }

    /// <summary>Bundles load from local folders, so each operation is done at once.</summary>
    public static class AssetBundleManager
    {
        private static string sourceDirectory = "/AssetBundles/";
        private static readonly Dictionary<string, LoadedAssetBundle> loadedBundles = new Dictionary<string, LoadedAssetBundle>();
        private static readonly Dictionary<string, string> downloadingErrors = new Dictionary<string, string>();

        /// <summary>A reset engine destroyed the bundles' assets: its next run loads them anew.</summary>
        static AssetBundleManager() { Engine.Resetting += () => { loadedBundles.Clear(); downloadingErrors.Clear(); sourceDirectory = "/AssetBundles/"; }; }

        /// <summary>The bundles' folder, relative to the Resources root (the sample's streaming-assets folder).</summary>
        public static void SetSourceAssetBundleDirectory(string relativePath) { sourceDirectory = relativePath; }

        public static AssetBundleLoadManifestOperation Initialize() { return new AssetBundleLoadManifestOperation(); }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            LoadAssetBundle(assetBundleName);
            return new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);
        }

        /// <summary>The bundle if loaded; else null, with the error if its loading failed.</summary>
        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            if (downloadingErrors.TryGetValue(assetBundleName, out error)) return null;
            LoadedAssetBundle bundle;
            loadedBundles.TryGetValue(assetBundleName, out bundle);
            return bundle;
        }

        private static void LoadAssetBundle(string assetBundleName)
        {
            LoadedAssetBundle bundle;
            if (loadedBundles.TryGetValue(assetBundleName, out bundle)) { bundle.m_ReferencedCount++; return; }
            if (downloadingErrors.ContainsKey(assetBundleName)) return;
            string folder = Path.Combine(Engine.ResourcesRoot, sourceDirectory.Trim('/', '\\'), assetBundleName);
            if (Directory.Exists(folder)) loadedBundles[assetBundleName] = new LoadedAssetBundle(new AssetBundle(assetBundleName, folder));
            else downloadingErrors[assetBundleName] = "Failed downloading bundle " + assetBundleName + " from " + folder + ": not found";
        }
    }
}
