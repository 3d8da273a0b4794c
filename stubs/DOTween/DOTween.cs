// Stand-in for DOTween (DG.Tweening): tweens run on the player loop (virtual time), ease their target's value and call their callbacks.
using System;
using System.Collections.Generic;
using StandInLibs;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only eight of DOTween's eases exist in this stub; DOTween also has others, such as the
    /// cubic, elastic and bounce families.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad }

    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        public object target;
        public TweenCallback onUpdate, onComplete, onKill;

        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, active = true, started, completed, speedBased;

        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        static Tween() { UnityEngine.StandIn.Engine.Resetting += () => running.Clear(); }

        internal Tween()
        {
            LibraryLoop.Ensure();
            if (!hooked) { hooked = true; LibraryLoop.Updated += UpdateAll; }
            running.Add(this);
        }

        // Tweens made during an update start in the next one; the start value is read then.
        static void UpdateAll()
        {
            float dt = Time.deltaTime;
            foreach (var t in running.ToArray()) t.Step(dt);
            running.RemoveAll(t => !t.active);
        }

        /// <summary>Reads the start value (and, speed based, turns the speed into a duration).</summary>
        internal abstract void Startup();
        internal abstract void Apply(float easedPosition);

        void Step(float dt)
        {
            if (!active || !playing || completed) return;
            var unityTarget = target as UnityEngine.Object;
            if (!ReferenceEquals(unityTarget, null) && unityTarget == null) { Kill(false); return; } // safe mode: target destroyed
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            Render();
        }

        void Render()
        {
            bool done = loops >= 0 && elapsed >= duration * Math.Max(loops, 1);
            if (done || duration <= 0) Position(1f, Math.Max(loops, 1) - 1);
            else
            {
                int loop = (int)(elapsed / duration);
                Position(elapsed / duration - loop, loop);
            }
            onUpdate?.Invoke();
            if (!done) return;
            completed = true;
            onComplete?.Invoke();
            Kill(false);
        }

        void Position(float t, int loop)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            Apply(Evaluate(ease, t));
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return EaseCurves.In(EaseCurves.Kind.Sine, t);
                case Ease.OutSine: return EaseCurves.Out(EaseCurves.Kind.Sine, t);
                case Ease.InOutSine: return EaseCurves.InOut(EaseCurves.Kind.Sine, t);
                case Ease.InQuad: return EaseCurves.In(EaseCurves.Kind.Quad, t);
                case Ease.InOutQuad: return EaseCurves.InOut(EaseCurves.Kind.Quad, t);
                default: return EaseCurves.Out(EaseCurves.Kind.Quad, t); // OutQuad, DOTween's default
            }
        }

        /// <summary>Stops the tween; with complete, it first jumps to its end and calls OnComplete (not with infinite loops).</summary>
        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete && !completed && loops >= 0)
            {
                if (!started) { started = true; Startup(); }
                elapsed = duration * Math.Max(loops, 1);
                Render();
                return;
            }
            active = false;
            onKill?.Invoke();
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, float> distance;
        readonly T end;
        T start;

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, float> distance)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.end = end;
            this.duration = duration; this.lerp = lerp; this.distance = distance;
        }

        internal override void Startup()
        {
            start = getter();
            if (speedBased) duration = duration > 0 ? distance(start, end) / duration : 0f;
        }

        internal override void Apply(float t) { setter(lerp(start, end, t)); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return t; }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!t.started) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// <summary>The duration becomes a speed in units per second.</summary>
        public static T SetSpeedBased<T>(this T t) where T : Tween { if (!t.started) t.speedBased = true; return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }

        public static void Kill(this Tween t, bool complete = false) { t.Kill(complete); }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<Vector3>(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration, Lerp, Vector3.Distance);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration, Lerp, Vector3.Distance);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localScale.x,
                x => { var s = target.localScale; target.localScale = new Vector3(x, s.y, s.z); },
                endValue, duration, Lerp, (a, b) => Math.Abs(b - a));
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue, duration,
                (a, b, t) => new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t)),
                (a, b) => Mathf.Sqrt((b.r - a.r) * (b.r - a.r) + (b.g - a.g) * (b.g - a.g) + (b.b - a.b) * (b.b - a.b) + (b.a - a.a) * (b.a - a.a)));
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }
    }
}
