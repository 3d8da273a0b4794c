// Stand-in for UnityEngine.Events.UnityEvent / UnityEvent<T0>: the calls set in the editor (persistent: a target object,
// a method name and a fixed bool argument if any, copied and re-pointed by Instantiate; the start sets them with
// StandIn.Inspector.Wire), then the runtime listeners, in the order they were added.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    internal sealed class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool hasBoolArgument;
        public bool boolArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount() => m_PersistentCalls.Count;

        /// <summary>The persistent calls: the target's public method of that name, with the call's own argument if it
        /// has one, else the event's argument if the method takes one.</summary>
        private protected void InvokePersistent(object[] eventArgs)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null) continue;
                object[] args = call.hasBoolArgument ? new object[] { call.boolArgument } : eventArgs;
                MethodInfo m = call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public, null,
                    Array.ConvertAll(args, a => a?.GetType() ?? typeof(object)), null) ?? call.target.GetType().GetMethod(call.methodName, Type.EmptyTypes);
                m.Invoke(call.target, m.GetParameters().Length == 0 ? null : args);
            }
        }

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
            Delegate[] calls = Calls;
            InvokePersistent(Array.Empty<object>());
            foreach (Delegate d in calls) ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0)
        {
            Delegate[] calls = Calls;
            InvokePersistent(new object[] { arg0 });
            foreach (Delegate d in calls) ((UnityAction<T0>)d)(arg0);
        }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>What the Unity inspector sets on an event: a persistent call to a method of an object, with a fixed bool
    /// argument or none.</summary>
    public static class Inspector
    {
        public static void Wire(Events.UnityEventBase unityEvent, Object target, string methodName) =>
            unityEvent.m_PersistentCalls.Add(new Events.PersistentCall { target = target, methodName = methodName });

        public static void Wire(Events.UnityEventBase unityEvent, Object target, string methodName, bool argument) =>
            unityEvent.m_PersistentCalls.Add(new Events.PersistentCall { target = target, methodName = methodName, hasBoolArgument = true, boolArgument = argument });
    }
}
