// Stand-in for UnityEngine.SceneManagement: scenes built by the start's registered builders, loaded on the player loop.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }

        internal SceneData Data => SceneRegistry.ByHandle(m_Handle);
        public string name => Data?.name;
        public bool isLoaded => Data?.isLoaded ?? false;
        /// <summary>
        /// A handle for no known scene gives an empty array here, whereas Unity throws an
        /// ArgumentException for an invalid or unloaded scene; an unloaded scene's roots are
        /// cleared, so it also gives an empty array.
        /// </summary>
        public GameObject[] GetRootGameObjects() => Data?.roots.ToArray() ?? new GameObject[0];

        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
        internal static void RaiseLoaded(Scene s, LoadSceneMode m) => Raise(() => sceneLoaded?.Invoke(s, m));
        internal static void RaiseUnloaded(Scene s) => Raise(() => sceneUnloaded?.Invoke(s));
        internal static void RaiseActiveChanged(Scene a, Scene b) => Raise(() => activeSceneChanged?.Invoke(a, b));
        static void Raise(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        public static Scene GetActiveScene() => SceneRegistry.Active != null ? new Scene(SceneRegistry.Active.handle) : default(Scene);
        public static bool SetActiveScene(Scene scene)
        {
            SceneData d = scene.Data;
            if (d == null || !d.isLoaded || d == SceneRegistry.DontDestroy) return false;
            SceneRegistry.SetActive(d);
            return true;
        }
        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData d in SceneRegistry.Loaded)
                if (d.name == name || d.path == name) return new Scene(d.handle);
            return default(Scene);
        }

        /// <summary>Loads the scene at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => SceneRegistry.RequestLoad(sceneName, mode, false);

        /// <summary>Progress rises over a few frames to 0.9, waits for allowSceneActivation, then the scene is built.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => SceneRegistry.RequestLoad(sceneName, mode, true);

        public static AsyncOperation UnloadSceneAsync(string sceneName) => SceneRegistry.RequestUnload(GetSceneByName(sceneName).Data);
    }
}

namespace UnityEngine
{
    using UnityEngine.SceneManagement;

    internal sealed class SceneData
    {
        public int handle;
        public string name, path;
        public bool isLoaded;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    /// <summary>Loaded scenes, their root objects, the registered scene builders and pending loads.</summary>
    internal static class SceneRegistry
    {
        sealed class Request
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation op;
            public SceneData unload;
        }

        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static readonly Dictionary<int, SceneData> s_All = new Dictionary<int, SceneData>();
        static readonly List<Request> s_Requests = new List<Request>();
        static int s_NextHandle;
        /// <summary>Where new objects go: the scene being built, else the active scene; null = prefab assets.</summary>
        static SceneData s_Target;
        static int s_AssetDepth;
        static List<GameObject> s_PendingObjects;

        internal static readonly List<SceneData> Loaded = new List<SceneData>();
        internal static SceneData Active;
        internal static SceneData DontDestroy;

        static SceneRegistry() { ResetState(true); }

        internal static void ResetState(bool keepRegistry)
        {
            if (!keepRegistry) s_Builders.Clear();
            s_All.Clear();
            s_Requests.Clear();
            Loaded.Clear();
            Active = null;
            s_Target = null;
            s_AssetDepth = 0;
            s_PendingObjects = null;
            DontDestroy = New("DontDestroyOnLoad");
            DontDestroy.isLoaded = true;
            DontDestroy.path = "";
        }

        static SceneData New(string name)
        {
            // Every scene built here gets Assets/Scenes/<name>.unity as its path, which
            // GetSceneByName also matches; in Unity a scene's path is the real location of its
            // scene asset.
            var d = new SceneData { handle = ++s_NextHandle, name = name, path = "Assets/Scenes/" + name + ".unity" };
            s_All[d.handle] = d;
            return d;
        }

        internal static SceneData ByHandle(int handle) => handle != 0 && s_All.TryGetValue(handle, out SceneData d) ? d : null;

        internal static void Register(string name, Action build) => s_Builders[name] = build;

        // --- Objects -------------------------------------------------------------------------------------------
        /// <summary>A new GameObject joins the scene being built, the prefab being built, or the active scene.</summary>
        internal static void Adopt(GameObject go)
        {
            if (s_AssetDepth > 0) { go.m_IsAsset = true; return; }
            if (s_PendingObjects != null) { go.m_Pending = true; s_PendingObjects.Add(go); }
            SceneData scene = s_Target ?? Active ?? EnsureActive();
            go.m_Scene = scene;
            scene.roots.Add(go);
        }

        static SceneData EnsureActive()
        {
            SceneData d = New("Untitled");
            d.isLoaded = true;
            d.path = "";
            Loaded.Add(d);
            Active = d;
            return d;
        }

        internal static void RemoveRoot(GameObject go) => go.m_Scene?.roots.Remove(go);

        internal static void AddRoot(GameObject go)
        {
            if (go.m_IsAsset) return;
            if (go.m_Scene == null) go.m_Scene = Active ?? EnsureActive();
            if (!go.m_Scene.roots.Contains(go)) go.m_Scene.roots.Add(go);
        }

        /// <summary>A re-parented object and its subtree take the new parent's scene.</summary>
        internal static void SetScene(GameObject go, SceneData scene, bool asset)
        {
            foreach (GameObject g in go.SelfAndDescendants(true)) { g.m_Scene = scene; g.m_IsAsset = asset; }
        }

        internal static void MoveRoot(GameObject go, SceneData scene)
        {
            RemoveRoot(go);
            SetScene(go, scene, false);
            scene.roots.Add(go);
        }

        /// <summary>Every object of the loaded scenes and DontDestroyOnLoad, parents first.</summary>
        internal static IEnumerable<GameObject> AllLiveGameObjects()
        {
            var scenes = new List<SceneData>(Loaded) { DontDestroy };
            foreach (SceneData s in scenes)
                foreach (GameObject root in s.roots.ToArray())
                    foreach (GameObject go in root.SelfAndDescendants(true))
                        yield return go;
        }

        /// <summary>Runs a builder with messages held back, then sends Awake/OnEnable to what it made.</summary>
        internal static void Build(SceneData target, Action build)
        {
            try { Hold(target, build); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Instantiate: the copy is built with messages held back, in the current target scene.</summary>
        internal static void Hold(Action build) => Hold(s_Target, build);

        static void Hold(SceneData target, Action build)
        {
            SceneData oldTarget = s_Target;
            List<GameObject> oldPending = s_PendingObjects;
            var made = new List<GameObject>();
            s_Target = target;
            s_PendingObjects = made;
            try { build(); }
            finally
            {
                // Objects made by the Awake/OnEnable calls join the same scene.
                s_PendingObjects = oldPending;
                try { Release(made, oldPending); }
                finally { s_Target = oldTarget; }
            }
        }

        static void Release(List<GameObject> made, List<GameObject> oldPending)
        {
            foreach (GameObject go in made) go.m_Pending = false;
            if (oldPending != null) { oldPending.AddRange(made); foreach (GameObject go in made) go.m_Pending = true; return; }
            var active = new List<GameObject>();
            foreach (GameObject go in made)
                if (!go.m_Destroyed && !go.m_IsAsset && go.activeInHierarchy) active.Add(go);
            Lifecycle.Activate(Lifecycle.Behaviours(active));
        }

        /// <summary>Builds prefab assets: objects made inside are outside every scene and get no messages.</summary>
        internal static GameObject BuildAsset(Func<GameObject> build)
        {
            s_AssetDepth++;
            try { return build(); }
            finally { s_AssetDepth--; }
        }

        /// <summary>Runs the function as if no scene or prefab were being built (objects go live at once).</summary>
        internal static T Outside<T>(Func<T> make)
        {
            SceneData target = s_Target;
            int depth = s_AssetDepth;
            List<GameObject> pending = s_PendingObjects;
            s_Target = null;
            s_AssetDepth = 0;
            s_PendingObjects = null;
            try { return make(); }
            finally { s_Target = target; s_AssetDepth = depth; s_PendingObjects = pending; }
        }

        internal static void SetActive(SceneData d)
        {
            if (d == Active) return;
            SceneData old = Active;
            Active = d;
            SceneManager.RaiseActiveChanged(old != null ? new Scene(old.handle) : default(Scene), new Scene(d.handle));
        }

        // --- Loading -------------------------------------------------------------------------------------------
        internal static AsyncOperation RequestLoad(string name, LoadSceneMode mode, bool async)
        {
            if (name == null || !s_Builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var r = new Request { name = name, mode = mode, op = async ? new AsyncOperation() : null };
            s_Requests.Add(r);
            return r.op;
        }

        internal static AsyncOperation RequestUnload(SceneData d)
        {
            if (d == null || !d.isLoaded || d == DontDestroy)
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            if (Loaded.Count <= 1)
            {
                Debug.LogWarning("Unloading the last loaded scene " + d.path + "(" + d.name + "), is not supported. Please use SceneManager.LoadScene()/EditorSceneManager.OpenScene() to switch to another scene.");
                return null;
            }
            var r = new Request { unload = d, op = new AsyncOperation() };
            s_Requests.Add(r);
            return r.op;
        }

        /// <summary>At the start of a frame: sync loads happen, async ones advance (0.3 a frame up to 0.9).</summary>
        internal static void ProcessPending()
        {
            foreach (Request r in s_Requests.ToArray())
            {
                if (r.unload != null)
                {
                    s_Requests.Remove(r);
                    Unload(r.unload);
                    r.op.Complete();
                    continue;
                }
                if (r.op != null)
                {
                    if (r.op.progress < 0.9f - 1e-4f) { r.op.SetProgress(Math.Min(0.9f, r.op.progress + 0.3f)); continue; }
                    if (!r.op.allowSceneActivation) continue;
                }
                s_Requests.Remove(r);
                LoadNow(r.name, r.mode);
                r.op?.Complete();
            }
        }

        /// <summary>Single mode unloads every other scene first; the new scene is built, activated, announced.</summary>
        internal static void LoadNow(string name, LoadSceneMode mode)
        {
            if (!s_Builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (SceneData old in Loaded.ToArray()) Unload(old, false);
            SceneData d = New(name);
            Loaded.Add(d);
            // A Single load makes the new scene active before its objects' Awake (installers read its name).
            if (mode == LoadSceneMode.Single || Active == null)
                SetActive(d);
            Build(d, build);
            d.isLoaded = true;
            SceneManager.RaiseLoaded(new Scene(d.handle), mode);
        }

        static void Unload(SceneData d, bool pickNewActive = true)
        {
            if (!Loaded.Contains(d)) return;
            foreach (GameObject root in d.roots.ToArray()) Lifecycle.DestroyNow(root);
            d.roots.Clear();
            d.isLoaded = false;
            Loaded.Remove(d);
            if (Active == d && pickNewActive && Loaded.Count > 0) SetActive(Loaded[0]);
            SceneManager.RaiseUnloaded(new Scene(d.handle));
        }
    }
}
