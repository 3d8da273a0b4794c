// Stand-in for the Unity player: the part of the engine that the start program (host/) and the tests drive.
// Not Unity API: the game never names this namespace.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        /// <summary>Virtual seconds a frame lasts (Time.deltaTime at timeScale 1).</summary>
        public const float FrameTime = 1f / 30f;

        static bool s_HasQuit;

        /// <summary>Raised by Reset() so that other stand-ins clear their own state (input, tweens, ...).</summary>
        internal static event Action Resetting;

        /// <summary>The folder Resources.Load reads: default &lt;AppContext.BaseDirectory&gt;/Resources.</summary>
        public static string ResourcesRoot { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Registers a scene by name: the builder creates its root objects when it loads.</summary>
        public static void RegisterScene(string name, Action build) => SceneRegistry.Register(name, build);

        /// <summary>Registers a prefab for Resources.Load(path); built once, outside every scene, on first use.</summary>
        public static void RegisterPrefab(string resourcePath, Func<GameObject> build) => Resources.RegisterPrefab(resourcePath, build);

        /// <summary>Builds an asset GameObject (a prefab outside every scene: no messages until instantiated).</summary>
        public static GameObject Prefab(Func<GameObject> build) => SceneRegistry.BuildAsset(build);

        /// <summary>Loads the first scene, as the player loads build index 0.</summary>
        public static void Start(string firstScene)
        {
            SceneRegistry.LoadNow(firstScene, SceneManagement.LoadSceneMode.Single);
            Step();
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step()
        {
            if (!s_HasQuit) PlayerLoop.Step();
        }

        /// <summary>Runs frames until the given virtual seconds have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames && !s_HasQuit; i++) PlayerLoop.Step();
        }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause/Focus.</summary>
        public static void Pause(bool paused)
        {
            PlayerLoop.Broadcast("OnApplicationPause", paused, true);
            PlayerLoop.Broadcast("OnApplicationFocus", !paused, true);
        }

        /// <summary>OnApplicationQuit, then every object is destroyed.</summary>
        public static void Quit()
        {
            if (s_HasQuit) return;
            s_HasQuit = true;
            PlayerLoop.Broadcast("OnApplicationQuit", null, false);
            DestroyAll();
        }

        /// <summary>True once Application.Quit or Quit() was called.</summary>
        public static bool HasQuit => s_HasQuit || PlayerLoop.s_QuitRequested;

        /// <summary>Destroys everything and resets time, scenes, prefabs and input (tests).</summary>
        public static void Reset()
        {
            DestroyAll();
            PlayerLoop.ResetState();
            SceneRegistry.ResetState(false);
            SceneManagement.SceneManager.ClearEvents();
            Resources.ResetState();
            PlayerPrefs.ResetState();
            Random.ResetState();
            Application.ResetState();
            s_HasQuit = false;
            Resetting?.Invoke();
        }

        /// <summary>The root objects of the loaded scenes, then those of DontDestroyOnLoad.</summary>
        public static GameObject[] Roots()
        {
            var list = new List<GameObject>();
            foreach (SceneData s in SceneRegistry.Loaded) list.AddRange(s.roots);
            if (SceneRegistry.DontDestroy != null) list.AddRange(SceneRegistry.DontDestroy.roots);
            return list.ToArray();
        }

        /// <summary>An active object by its path from a root ("Root/Child/Leaf"), across the loaded scenes.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject root in Roots())
            {
                GameObject found = Walk(root.transform, parts, 0);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject Walk(Transform t, string[] parts, int i)
        {
            if (t.name != parts[i] || !t.gameObject.activeSelf || t.m_Destroyed) return null;
            if (i == parts.Length - 1) return t.gameObject;
            foreach (Transform c in t.m_Children)
            {
                GameObject found = Walk(c, parts, i + 1);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>For other stand-ins: a live hidden DontDestroyOnLoad object with the given components, made
        /// outside any scene or prefab being built (so its messages start at once).</summary>
        internal static GameObject CreateHidden(string name, params Type[] components) => SceneRegistry.Outside(() =>
        {
            var go = new GameObject(name) { hideFlags = HideFlags.HideAndDontSave };
            Object.DontDestroyOnLoad(go);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        });

        static void DestroyAll()
        {
            foreach (GameObject root in Roots()) Lifecycle.DestroyNow(root);
            foreach (ScriptableObject so in ScriptableObject.s_Live.ToArray()) Lifecycle.DestroyNow(so);
        }
    }
}
