// Stand-in for Zenject 5's in-container signals: Signal<TDerived, P1..P4> with Listen/Unlisten/Fire, declared with DeclareSignal.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public abstract class SignalBase
    {
        readonly List<Delegate> _listeners = new List<Delegate>();

        /// <summary>A listener already added is not added twice.</summary>
        private protected void AddListener(Delegate listener)
        {
            if (listener == null) throw new ArgumentNullException(nameof(listener));
            // A listener added twice is silently ignored in this stub, unlike Zenject, whose
            // Listen asserts that it was not already added.
            if (!_listeners.Contains(listener)) _listeners.Add(listener);
        }

        /// <summary>
        /// Removing a listener that was never added does nothing here, unlike Zenject, whose
        /// Unlisten asserts that the removal succeeded.
        /// </summary>
        private protected void RemoveListener(Delegate listener) => _listeners.Remove(listener);

        /// <summary>The listeners at the time of the call: a listener may listen or unlisten while the signal fires.</summary>
        private protected Delegate[] Snapshot() => _listeners.ToArray();
    }

    public abstract class Signal<TDerived> : SignalBase where TDerived : Signal<TDerived>
    {
        public void Listen(Action listener) => AddListener(listener);
        public void Unlisten(Action listener) => RemoveListener(listener);
        public void Fire() { foreach (Action a in Snapshot()) a(); }
    }

    public abstract class Signal<TDerived, TParam1> : SignalBase where TDerived : Signal<TDerived, TParam1>
    {
        public void Listen(Action<TParam1> listener) => AddListener(listener);
        public void Unlisten(Action<TParam1> listener) => RemoveListener(listener);
        public void Fire(TParam1 p1) { foreach (Action<TParam1> a in Snapshot()) a(p1); }
    }

    public abstract class Signal<TDerived, TParam1, TParam2> : SignalBase where TDerived : Signal<TDerived, TParam1, TParam2>
    {
        public void Listen(Action<TParam1, TParam2> listener) => AddListener(listener);
        public void Unlisten(Action<TParam1, TParam2> listener) => RemoveListener(listener);
        public void Fire(TParam1 p1, TParam2 p2) { foreach (Action<TParam1, TParam2> a in Snapshot()) a(p1, p2); }
    }

    public abstract class Signal<TDerived, TParam1, TParam2, TParam3> : SignalBase where TDerived : Signal<TDerived, TParam1, TParam2, TParam3>
    {
        public void Listen(Action<TParam1, TParam2, TParam3> listener) => AddListener(listener);
        public void Unlisten(Action<TParam1, TParam2, TParam3> listener) => RemoveListener(listener);
        public void Fire(TParam1 p1, TParam2 p2, TParam3 p3) { foreach (Action<TParam1, TParam2, TParam3> a in Snapshot()) a(p1, p2, p3); }
    }

    public abstract class Signal<TDerived, TParam1, TParam2, TParam3, TParam4> : SignalBase where TDerived : Signal<TDerived, TParam1, TParam2, TParam3, TParam4>
    {
        public void Listen(Action<TParam1, TParam2, TParam3, TParam4> listener) => AddListener(listener);
        public void Unlisten(Action<TParam1, TParam2, TParam3, TParam4> listener) => RemoveListener(listener);
        public void Fire(TParam1 p1, TParam2 p2, TParam3 p3, TParam4 p4) { foreach (Action<TParam1, TParam2, TParam3, TParam4> a in Snapshot()) a(p1, p2, p3, p4); }
    }
}
