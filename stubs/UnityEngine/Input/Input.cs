// Stand-in for UnityEngine.Input: the keys, mouse and touches of the current frame. The start feeds them through
// UnityEngine.StandIn.InputFeed, which schedules them frame by frame; touches also drive the mouse, as Unity does.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get { InputState.Sync(); return InputState.mouse; } }
        public static bool GetMouseButton(int button) { InputState.Sync(); return button == 0 && InputState.mouseHeld; }
        public static bool GetMouseButtonDown(int button) { InputState.Sync(); return button == 0 && InputState.mouseDown; }
        public static bool GetMouseButtonUp(int button) { InputState.Sync(); return button == 0 && InputState.mouseUp; }
        public static int touchCount { get { InputState.Sync(); return InputState.touches.Length; } }
        public static Touch[] touches { get { InputState.Sync(); return (Touch[])InputState.touches.Clone(); } }
        public static Touch GetTouch(int index) { InputState.Sync(); return InputState.touches[index]; }
        public static bool GetKeyDown(KeyCode key) { InputState.Sync(); return InputState.down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { InputState.Sync(); return InputState.up.Contains(key); }
    }

    /// <summary>Input scheduled at absolute frame numbers (Time.frameCount); the state is brought to the current frame on read.</summary>
    internal static class InputState
    {
        internal sealed class Frame
        {
            public readonly List<KeyCode> down = new List<KeyCode>(), up = new List<KeyCode>();
            public TouchPhase? phase;
            public Vector2 position;
            /// <summary>A second finger, in the same phase as the first (a pinch).</summary>
            public Vector2? position2;
        }

        static readonly SortedDictionary<int, Frame> pending = new SortedDictionary<int, Frame>();
        static int synced;
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Vector3 mouse;
        internal static bool mouseHeld, mouseDown, mouseUp;
        internal static Touch[] touches = Array.Empty<Touch>();

        static InputState() { Engine.Resetting += Clear; }

        /// <summary>The frame that is <paramref name="offset"/> frames after the next one.</summary>
        internal static Frame At(int offset)
        {
            Sync();
            int f = Time.frameCount + 1 + offset;
            if (!pending.TryGetValue(f, out Frame frame)) pending[f] = frame = new Frame();
            return frame;
        }

        /// <summary>Offset (from the next frame) of the first frame after every scheduled touch.</summary>
        internal static int FirstFreeTouchOffset()
        {
            int last = Time.frameCount;
            foreach (var p in pending) if (p.Value.phase != null) last = Math.Max(last, p.Key);
            return last - Time.frameCount;
        }

        internal static int FramesPending
        {
            get { int last = Time.frameCount; foreach (int f in pending.Keys) last = Math.Max(last, f); return last - Time.frameCount; }
        }

        internal static void Clear()
        {
            pending.Clear();
            down.Clear(); up.Clear();
            mouse = Vector3.zero; mouseHeld = mouseDown = mouseUp = false;
            touches = Array.Empty<Touch>();
            synced = Time.frameCount;
        }

        internal static void Sync()
        {
            int now = Time.frameCount;
            if (now < synced) Clear(); // the engine was reset
            while (synced < now)
            {
                int next = int.MaxValue;
                foreach (int f in pending.Keys) { next = f; break; }
                synced = Math.Min(now, next);
                down.Clear(); up.Clear(); mouseDown = mouseUp = false; touches = Array.Empty<Touch>();
                if (synced == next) { Apply(pending[next]); pending.Remove(next); }
            }
        }

        static void Apply(Frame f)
        {
            foreach (KeyCode k in f.down) down.Add(k);
            foreach (KeyCode k in f.up) up.Add(k);
            if (f.phase is TouchPhase phase)
            {
                touches = new[] { new Touch { position = f.position, phase = phase } };
                if (f.position2 is Vector2 p2) touches = new[] { touches[0], new Touch { position = p2, phase = phase } };
                mouse = f.position;
                if (phase == TouchPhase.Began) mouseDown = mouseHeld = true;
                if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) { mouseUp = true; mouseHeld = false; }
            }
        }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>What the start (and tests) feed to Input. Everything is delivered frame by frame from the next frame on.</summary>
    public static class InputFeed
    {
        /// <summary>The key is down in the next frame and up in the one after.</summary>
        public static void PressKey(KeyCode key)
        {
            InputState.At(0).down.Add(key);
            InputState.At(1).up.Add(key);
        }

        /// <summary>A touch (and the left mouse button) down at a screen point for one frame, up the next, after any touch already scheduled.</summary>
        public static void Tap(Vector2 screenPoint) => Drag(screenPoint, screenPoint, 0);

        /// <summary>A touch down at <paramref name="from"/>, moving over <paramref name="steps"/> frames, then up at <paramref name="to"/>.</summary>
        public static void Drag(Vector2 from, Vector2 to, int steps = 5)
        {
            int start = InputState.FirstFreeTouchOffset();
            Touch(start, TouchPhase.Began, from);
            for (int i = 1; i <= steps; i++)
                Touch(start + i, TouchPhase.Moved, Vector2.Lerp(from, to, (float)i / steps));
            Touch(start + steps + 1, TouchPhase.Ended, to);
            _ = EventSystem.current; // the EventSystem delivers fed touches to the UI
        }

        /// <summary>Two fingers on a level line through <paramref name="center"/>, <paramref name="from"/> pixels apart, moving over
        /// <paramref name="steps"/> frames to <paramref name="to"/> pixels apart, then up (apart: zoom in; together: zoom out).</summary>
        public static void Pinch(Vector2 center, float from, float to, int steps = 5)
        {
            int start = InputState.FirstFreeTouchOffset();
            for (int i = 0; i <= steps + 1; i++)
            {
                var half = new Vector2(Mathf.Lerp(from, to, Mathf.Min(i, steps) / (float)steps) / 2f, 0);
                Touch(start + i, i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved, center - half, center + half);
            }
        }

        static void Touch(int offset, TouchPhase phase, Vector2 p, Vector2? p2 = null)
        {
            InputState.Frame f = InputState.At(offset);
            f.phase = phase;
            f.position = p;
            f.position2 = p2;
        }

        /// <summary>Frames still to run until all scheduled input has been delivered.</summary>
        public static int FramesPending => InputState.FramesPending;

    }
}
