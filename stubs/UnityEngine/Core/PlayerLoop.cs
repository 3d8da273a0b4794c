// Stand-in for the Unity player loop: virtual time, Start/FixedUpdate/Update/LateUpdate, coroutines, end-of-frame destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        internal const double Eps = 1e-6;
        internal static double s_Time, s_UnscaledTime, s_FixedTime;
        internal static float s_DeltaTime, s_UnscaledDeltaTime, s_TimeScale = 1f, s_FixedDeltaTime = 0.02f;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep, s_InEndOfFrame, s_QuitRequested;

        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> s_Destroys = new List<(Object, double)>();

        internal static void ResetState()
        {
            s_Time = s_UnscaledTime = s_FixedTime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            s_FrameCount = 0;
            s_InFixedStep = s_InEndOfFrame = s_QuitRequested = false;
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Destroys.Clear();
        }

        internal static void Register(MonoBehaviour mb)
        {
            int i = s_Behaviours.BinarySearch(mb, Comparer<MonoBehaviour>.Create(Lifecycle.Compare));
            s_Behaviours.Insert(i < 0 ? ~i : i, mb);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!Object.IsAlive(obj)) return;
            s_Destroys.Add((obj, s_Time + Math.Max(0f, t)));
        }

        // --- The frame -----------------------------------------------------------------------------------------
        internal static void Step()
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = Engine.FrameTime;
            // The frame time is used as it comes, without Unity's clamp to Time.maximumDeltaTime
            // (a third of a second by default), which in Unity bounds how many FixedUpdate steps
            // one frame runs.
            s_DeltaTime = Engine.FrameTime * s_TimeScale;
            s_UnscaledTime += s_UnscaledDeltaTime;
            s_Time += s_DeltaTime;

            SceneRegistry.ProcessPending();
            RunStarts();

            while (s_FixedTime + s_FixedDeltaTime <= s_Time + Eps && s_FixedDeltaTime > 0f)
            {
                s_FixedTime += s_FixedDeltaTime;
                s_InFixedStep = true;
                Send("FixedUpdate");
                s_InFixedStep = false;
            }

            Send("Update");
            ResumeCoroutines(WaitKind.Frame);
            Send("LateUpdate");
            // Objects destroyed during the frame are gone before rendering, and so before end-of-frame waits resume.
            RunDestroys();
            s_InEndOfFrame = true;
            ResumeCoroutines(WaitKind.EndOfFrame);
            s_InEndOfFrame = false;
            RunDestroys();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            if (s_QuitRequested) Engine.Quit();
        }

        /// <summary>Start for every enabled behaviour that has not started, before the frame's first update.</summary>
        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !mb.m_OnEnabled || mb.m_Destroyed) continue;
                    mb.m_Started = true;
                    any = true;
                    if (Lifecycle.Call(mb, "Start") is IEnumerator routine && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
                        StartCoroutine(mb, routine);
                }
                if (!any) break;
            }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed)
                    Lifecycle.Call(mb, message);
        }

        static void RunDestroys()
        {
            if (s_Destroys.Count == 0) return;
            var due = new List<Object>();
            s_Destroys.RemoveAll(d =>
            {
                if (d.at > s_Time + Eps) return false;
                due.Add(d.obj);
                return true;
            });
            foreach (Object o in due) Lifecycle.DestroyNow(o);
        }

        /// <summary>Every active MonoBehaviour gets the message (OnApplicationPause/Focus/Quit).</summary>
        internal static void Broadcast(string message, object arg, bool hasArg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_OnEnabled && !mb.m_Destroyed) Lifecycle.Call(mb, message, arg, hasArg);
        }

        // --- Coroutines ----------------------------------------------------------------------------------------
        internal enum WaitKind { Frame, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner, m_Root = routine };
            co.m_Stack.Push(routine);
            (owner.m_Coroutines ?? (owner.m_Coroutines = new List<Coroutine>())).Add(co);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Done = true;
            co.m_Stack.Clear();
            co.m_Owner?.m_Coroutines?.Remove(co);
        }

        /// <summary>Ran to its end: coroutines yielding it resume at once (a stopped one leaves them waiting, as Unity).</summary>
        static void Finish(Coroutine co)
        {
            Stop(co);
            if (co.m_Waiters == null) return;
            foreach (Coroutine w in co.m_Waiters)
                if (!w.m_Done && w.m_Waiting == co) Advance(w);
            co.m_Waiters = null;
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            if (mb.m_Coroutines == null) return;
            foreach (Coroutine c in mb.m_Coroutines.ToArray()) Stop(c);
        }

        static void ResumeCoroutines(WaitKind phase)
        {
            if (s_Coroutines.Count == 0) return;
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Done && Ready(co, phase)) Advance(co);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static bool Ready(Coroutine co, WaitKind phase)
        {
            object w = co.m_Waiting;
            if (w is WaitForEndOfFrame) return phase == WaitKind.EndOfFrame && s_FrameCount > co.m_WaitFrame;
            if (phase != WaitKind.Frame) return false;
            switch (w)
            {
                case WaitForSeconds s: return s_FrameCount > co.m_WaitFrame && s_Time >= co.m_WaitUntil - Eps;
                case Coroutine _: return false;
                case AsyncOperation op: return op.isDone;
                default: return s_FrameCount > co.m_WaitFrame;
            }
        }

        /// <summary>Runs the coroutine up to its next yield that waits; nested enumerators run as sub-coroutines.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                MonoBehaviour owner = co.m_Owner;
                if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy) { Stop(co); return; }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, owner);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                co.m_Waiting = y;
                co.m_WaitFrame = s_InEndOfFrame && y is WaitForEndOfFrame ? s_FrameCount : s_FrameCount - (y is WaitForEndOfFrame ? 1 : 0);
                switch (y)
                {
                    case WaitForSeconds s:
                        co.m_WaitFrame = s_FrameCount;
                        co.m_WaitUntil = s_Time + s.m_Seconds;
                        return;
                    case Coroutine c:
                        if (c.m_Done) continue;
                        (c.m_Waiters ?? (c.m_Waiters = new List<Coroutine>())).Add(co);
                        return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        return;
                    case IEnumerator nested:
                        co.m_Stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }
    }
}
