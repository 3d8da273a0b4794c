// Stand-in for UnityEngine.Events.UnityEvent / UnityEvent<T0>: runtime listeners, called in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized (an Instantiate'd copy starts without them, as in Unity).
        [NonSerialized] List<Delegate> calls;
        [NonSerialized] Delegate[] snapshot;

        private protected void AddCall(Delegate call)
        {
            if (call == null) return;
            (calls ??= new List<Delegate>()).Add(call);
            snapshot = null;
        }

        private protected void RemoveCall(Delegate call)
        {
            if (calls != null && calls.RemoveAll(c => c.Equals(call)) > 0)
                snapshot = null;
        }

        /// <summary>The listeners as they were when Invoke started: changes during a call apply to the next Invoke.</summary>
        private protected Delegate[] Calls => snapshot ??= calls == null ? Array.Empty<Delegate>() : calls.ToArray();

        public void RemoveAllListeners()
        {
            calls?.Clear();
            snapshot = null;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke()
        {
            foreach (Delegate d in Calls) ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls) ((UnityAction<T0>)d)(arg0);
        }
    }
}
