// Stand-in for the Unity player: the part of the engine that the start program (host/) and the tests drive.
// Not Unity API: the game never names this namespace.
using System;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        /// <summary>Virtual seconds a frame lasts (Time.deltaTime at timeScale 1).</summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Registers a scene by name: the builder creates its root objects when it loads.</summary>
        public static void RegisterScene(string name, Action build) { throw new NotImplementedException(); }

        /// <summary>Registers a prefab for Resources.Load(path); built once, outside every scene, on first use.</summary>
        public static void RegisterPrefab(string resourcePath, Func<GameObject> build) { throw new NotImplementedException(); }

        /// <summary>Builds an asset GameObject (a prefab outside every scene: no messages until instantiated).</summary>
        public static GameObject Prefab(Func<GameObject> build) { throw new NotImplementedException(); }

        /// <summary>Loads the first scene, as the player loads build index 0.</summary>
        public static void Start(string firstScene) { throw new NotImplementedException(); }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step() { throw new NotImplementedException(); }

        /// <summary>Runs frames until the given virtual seconds have passed.</summary>
        public static void Run(float seconds) { throw new NotImplementedException(); }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause/Focus.</summary>
        public static void Pause(bool paused) { throw new NotImplementedException(); }

        /// <summary>OnApplicationQuit, then every object is destroyed.</summary>
        public static void Quit() { throw new NotImplementedException(); }

        /// <summary>True once Application.Quit or Quit() was called.</summary>
        public static bool HasQuit { get { throw new NotImplementedException(); } }

        /// <summary>Destroys everything and resets time, scenes, prefabs and input (tests).</summary>
        public static void Reset() { throw new NotImplementedException(); }
    }
}
