// Stand-in helper for the engine-driven libraries (DOTween, Spine, A*, EasyTouch): one hidden DontDestroyOnLoad object whose Update drives them, and easing curves.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandInLibs
{
    internal sealed class LibraryLoop : MonoBehaviour
    {
        static LibraryLoop instance;
        static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();

        static LibraryLoop() { UnityEngine.StandIn.Engine.Resetting += () => later.Clear(); }

        /// <summary>Runs once a frame, from the hidden object's Update.</summary>
        internal static event Action Updated;

        internal static void Ensure()
        {
            if (instance != null) return;
            instance = UnityEngine.StandIn.Engine.CreateHidden("[LibraryLoop]", typeof(LibraryLoop)).GetComponent<LibraryLoop>();
        }

        /// <summary>Runs the action in the next frame's update.</summary>
        internal static void NextFrame(Action action)
        {
            Ensure();
            later.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        void Update()
        {
            if (instance != this) return;
            int now = Time.frameCount;
            var due = later.FindAll(p => p.Key < now);
            later.RemoveAll(p => p.Key < now);
            foreach (var p in due) p.Value();
            Updated?.Invoke();
        }
    }

    /// <summary>Penner easing curves over t in 0..1.</summary>
    internal static class EaseCurves
    {
        internal enum Kind { Linear, Sine, Quad, Cubic }

        internal static float In(Kind k, float t)
        {
            switch (k)
            {
                case Kind.Sine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Kind.Quad: return t * t;
                case Kind.Cubic: return t * t * t;
                default: return t;
            }
        }

        internal static float Out(Kind k, float t) { return 1f - In(k, 1f - t); }

        internal static float InOut(Kind k, float t)
        {
            return t < 0.5f ? In(k, 2f * t) / 2f : 1f - In(k, 2f - 2f * t) / 2f;
        }
    }
}
