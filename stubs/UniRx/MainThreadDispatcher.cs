// Stand-in for UniRx.MainThreadDispatcher and UniRx's main-thread scheduler: a hidden DontDestroyOnLoad
// MonoBehaviour whose Update (driven by the player loop) runs posted actions, update micro-coroutines and
// the timed work of every time-based operator, on virtual time (the sum of Time.deltaTime).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RxIScheduler = System.Reactive.Concurrency.IScheduler;

namespace UniRx
{
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;

        Queue<KeyValuePair<Action<object>, object>> posted = new Queue<KeyValuePair<Action<object>, object>>();
        readonly List<IEnumerator> microCoroutines = new List<IEnumerator>();
        readonly List<MainThreadScheduler.Item> timed = new List<MainThreadScheduler.Item>();

        double clockSeconds;
        int clockFrame = -1;

        /// <summary>Virtual time this dispatcher has run, in ticks, counting the current frame (the scheduler's clock).</summary>
        internal long ClockTicks
        {
            get
            {
                if (clockFrame != Time.frameCount)
                {
                    clockFrame = Time.frameCount;
                    clockSeconds += Time.deltaTime;
                }
                return (long)Math.Round(clockSeconds * TimeSpan.TicksPerSecond);
            }
        }

        internal static MainThreadDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = UnityEngine.StandIn.Engine.CreateHidden("MainThreadDispatcher", typeof(MainThreadDispatcher))
                        .GetComponent<MainThreadDispatcher>();
                }
                return instance;
            }
        }

        /// <summary>Runs the action on the dispatcher's next Update.</summary>
        public static void Post(Action<object> action, object state)
        {
            Instance.posted.Enqueue(new KeyValuePair<Action<object>, object>(action, state));
        }

        /// <summary>Runs the routine one step every Update, from the next one on (callers set what its first step reads
        /// after starting it); only `yield return null` is meant (any yielded value waits one frame).</summary>
        public static void StartUpdateMicroCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            Instance.microCoroutines.Add(routine);
        }

        /// <summary>Starts a Unity coroutine on the dispatcher (FromCoroutine).</summary>
        internal static void SendStartCoroutine(IEnumerator routine) => Instance.StartCoroutine(routine);

        internal static void AddTimed(MainThreadScheduler.Item item)
        {
            var dispatcher = Instance;
            item.DueTicks += dispatcher.ClockTicks;
            item.Frame = Time.frameCount;
            dispatcher.timed.Add(item);
        }

        void Update()
        {
            var now = ClockTicks;
            var actions = posted;
            posted = new Queue<KeyValuePair<Action<object>, object>>();
            foreach (var a in actions)
            {
                try { a.Key(a.Value); }
                catch (Exception ex) { Debug.LogException(ex); }
            }

            var routines = microCoroutines.ToArray();
            foreach (var r in routines)
                if (!Step(r)) microCoroutines.Remove(r);

            var frame = Time.frameCount;
            foreach (var item in timed.ToArray())
            {
                if (item.Cancelled) { timed.Remove(item); continue; }
                if (item.Frame == frame || item.DueTicks > now + MainThreadScheduler.SlopTicks) continue;
                timed.Remove(item);
                try { item.Action(); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        static bool Step(IEnumerator routine)
        {
            try { return routine.MoveNext(); }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return false;
            }
        }

        void OnDestroy()
        {
            if (instance == this) instance = null;
        }
    }

    /// <summary>Scheduler.MainThread: work runs in a later dispatcher Update once its due (virtual) time has come;
    /// also serves System.Reactive's time-based operators.</summary>
    internal sealed class MainThreadScheduler : RxIScheduler
    {
        public static readonly MainThreadScheduler Instance = new MainThreadScheduler();

        /// <summary>Tolerance for float frame times adding up to slightly less than the due time.</summary>
        internal const long SlopTicks = 1000;

        static readonly DateTimeOffset Epoch = new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero);

        internal sealed class Item : IDisposable
        {
            public long DueTicks;
            public int Frame;
            public Action Action;
            public bool Cancelled;
            public void Dispose() => Cancelled = true;
        }

        /// <summary>The virtual clock: a fixed epoch plus the dispatcher's run time.</summary>
        public DateTimeOffset Now => Epoch.AddTicks(MainThreadDispatcher.Instance.ClockTicks);

        /// <summary>Runs the action after dueTime of virtual time, never in the frame it was scheduled.</summary>
        public IDisposable Schedule(TimeSpan dueTime, Action action)
        {
            var item = new Item { DueTicks = Math.Max(0, dueTime.Ticks), Action = action };
            MainThreadDispatcher.AddTimed(item);
            return item;
        }

        IDisposable RxIScheduler.Schedule<TState>(TState state, Func<RxIScheduler, TState, IDisposable> action) =>
            Schedule(TimeSpan.Zero, state, action);

        IDisposable RxIScheduler.Schedule<TState>(TState state, DateTimeOffset dueTime, Func<RxIScheduler, TState, IDisposable> action) =>
            Schedule(dueTime - Now, state, action);

        IDisposable RxIScheduler.Schedule<TState>(TState state, TimeSpan dueTime, Func<RxIScheduler, TState, IDisposable> action) =>
            Schedule(dueTime, state, action);

        IDisposable Schedule<TState>(TimeSpan dueTime, TState state, Func<RxIScheduler, TState, IDisposable> action)
        {
            var inner = new SerialDisposableSlot();
            var item = Schedule(dueTime, () => inner.Set(action(this, state)));
            return Disposable.Create(() => { item.Dispose(); inner.Dispose(); });
        }

        sealed class SerialDisposableSlot : IDisposable
        {
            IDisposable current;
            bool disposed;
            public void Set(IDisposable d)
            {
                if (disposed) d?.Dispose();
                else current = d;
            }
            public void Dispose()
            {
                disposed = true;
                current?.Dispose();
            }
        }
    }
}
