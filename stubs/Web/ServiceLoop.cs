// Stand-in plumbing for the service SDKs (web, backend, ads, sign-in): their answers reach the game on the main thread, in later frames of the player loop.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    /// <summary>Runs queued service callbacks and per-frame pollers from a hidden object's Update.</summary>
    internal static class ServiceLoop
    {
        static ServiceLoopBehaviour s_Runner;
        static int s_Frame;
        static readonly List<KeyValuePair<int, Action>> s_Queue = new List<KeyValuePair<int, Action>>();
        static readonly List<Func<bool>> s_Pollers = new List<Func<bool>>();

        static ServiceLoop()
        {
            Engine.Resetting += () =>
            {
                s_Queue.Clear();
                s_Pollers.Clear();
            };
        }

        /// <summary>Runs the action on the main thread, the given number of frames from now (at least the next frame).</summary>
        public static void Post(Action action, int frames = 1)
        {
            Ensure();
            s_Queue.Add(new KeyValuePair<int, Action>(s_Frame + Math.Max(1, frames), action));
        }

        /// <summary>Calls the poller every frame from the next one on, until it returns false.</summary>
        public static void Poll(Func<bool> poller)
        {
            Ensure();
            s_Pollers.Add(poller);
        }

        static void Ensure()
        {
            if (s_Runner != null) return;
            s_Runner = UnityEngine.StandIn.Engine.CreateHidden("[StandIn] Services", typeof(ServiceLoopBehaviour))
                .GetComponent<ServiceLoopBehaviour>();
        }

        internal static void Update()
        {
            s_Frame++;
            var due = s_Queue.FindAll(e => e.Key <= s_Frame);
            s_Queue.RemoveAll(e => e.Key <= s_Frame);
            foreach (var e in due) Run(e.Value);
            foreach (var poller in s_Pollers.ToArray())
            {
                bool again = false;
                Run(() => again = poller());
                if (!again) s_Pollers.Remove(poller);
            }
        }

        static void Run(Action action)
        {
            try { action(); }
            catch (Exception ex) { Debug.LogException(ex); }
        }
    }

    internal sealed class ServiceLoopBehaviour : MonoBehaviour
    {
        void Update() => ServiceLoop.Update();
    }
}
