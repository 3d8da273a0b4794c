// Stand-in for the engine's per-frame physics, animation and culling passes: hidden DontDestroyOnLoad behaviours in the player loop.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal static class StandInLoop
    {
        internal static readonly List<Collider2D> colliders2D = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies2D = new List<Rigidbody2D>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<ParticleSystem> particles = new List<ParticleSystem>();
        internal static readonly List<CullingGroup> cullingGroups = new List<CullingGroup>();
        // Trigger pairs touching last frame, by the two colliders' instance ids.
        static readonly Dictionary<(int, int), (Collider2D, Collider2D)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        static GameObject host;

        static StandInLoop() { Engine.Resetting += Forget; }

        /// <summary>Makes sure the hidden driver object exists (after Engine.Reset it is made again). While a prefab
        /// asset is being built nothing can join the loop: the next component made outside it retries.</summary>
        internal static void Ensure()
        {
            if (host != null) return;
            host = Engine.CreateHidden("[StandIn Components]", typeof(PhysicsStep), typeof(AnimationStep));
        }

        static void Purge<T>(List<T> list) where T : Object { list.RemoveAll(o => o == null); }

        // Bodies move, then trigger pairs are compared with last frame's: Enter for new ones, Exit for ended ones.
        internal static void Physics(float dt)
        {
            Purge(bodies2D);
            Purge(colliders2D);
            Purge(colliders);
            foreach (var body in bodies2D.ToArray())
                if (body != null && body.gameObject.activeInHierarchy && !body.gameObject.m_IsAsset) body.Step(dt);

            var live = new List<Collider2D>();
            foreach (var c in colliders2D) if (c.Simulated) live.Add(c);
            var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            var shapes = new Dictionary<Collider2D, Vector2[]>();
            Func<Collider2D, Vector2[]> shape = c => { Vector2[] s; if (!shapes.TryGetValue(c, out s)) shapes[c] = s = c.WorldPoints(); return s; };
            foreach (var a in live)
            {
                var ra = a.attachedRigidbody;
                if (ra == null) continue;
                foreach (var b in live)
                {
                    if (a == b) continue;
                    var rb = b.attachedRigidbody;
                    if (rb == ra || (rb != null && b.GetInstanceID() < a.GetInstanceID())) continue;   // each pair once
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (!Geometry2D.Overlap(shape(a), shape(b))) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
                    now[key] = (a, b);
                }
            }
            var ended = new List<(Collider2D, Collider2D)>();
            foreach (var pair in touching) if (!now.ContainsKey(pair.Key)) ended.Add(pair.Value);
            var started = new List<(Collider2D, Collider2D)>();
            foreach (var pair in now) if (!touching.ContainsKey(pair.Key)) started.Add(pair.Value);
            touching.Clear();
            foreach (var pair in now) touching[pair.Key] = pair.Value;
            foreach (var p in ended) Send("OnTriggerExit2D", p.Item1, p.Item2);
            foreach (var p in started) Send("OnTriggerEnter2D", p.Item1, p.Item2);
        }

        // Each collider's object (and its rigidbody's, if elsewhere) hears about the other collider.
        static void Send(string message, Collider2D a, Collider2D b)
        {
            SendTo(message, a, b);
            SendTo(message, b, a);
        }

        static void SendTo(string message, Collider2D self, Collider2D other)
        {
            if (self == null || other == null) return;
            self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Animate(float dt)
        {
            Purge(animators);
            foreach (var a in animators.ToArray()) if (a != null) a.Tick(dt);
            Purge(particles);
            foreach (var p in particles.ToArray()) if (p != null) p.Tick();
        }

        internal static void Cull()
        {
            foreach (var g in cullingGroups.ToArray()) g.Cull();
        }

        // After Engine.Reset everything is gone: forget it all.
        static void Forget()
        {
            colliders2D.Clear(); bodies2D.Clear(); colliders.Clear(); animators.Clear(); particles.Clear();
            cullingGroups.Clear(); touching.Clear();
        }
    }

    /// <summary>Physics after every FixedUpdate; culling after every LateUpdate.</summary>
    [DefaultExecutionOrder(int.MaxValue)]
    internal sealed class PhysicsStep : MonoBehaviour
    {
        void FixedUpdate() { StandInLoop.Physics(Time.deltaTime); }
        void LateUpdate() { StandInLoop.Cull(); }
    }

    /// <summary>Animators and directors after Update and coroutines, before any other LateUpdate.</summary>
    [DefaultExecutionOrder(int.MinValue)]
    internal sealed class AnimationStep : MonoBehaviour
    {
        void LateUpdate() { StandInLoop.Animate(Time.deltaTime); }
    }
}
