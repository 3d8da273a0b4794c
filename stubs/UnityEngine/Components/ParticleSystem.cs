// Stand-in for UnityEngine.ParticleSystem: keeps its playing state and main-module settings; a non-looping system stops after its duration.
// Play On Awake starts it when its object becomes active; its Stop Action Disable then turns the object off when it stops.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Looping = true;
        [SerializeField] MinMaxCurve m_StartRotation;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] ParticleSystemStopAction m_StopAction;

        bool playing;
        float startAt;

        public ParticleSystem() { StandInLoop.particles.Add(this); StandInLoop.Ensure(); }

        /// <summary>True from Play until Stop, or until the duration has passed on a non-looping system.</summary>
        public bool isPlaying { get { return playing && (m_Looping || Time.time < startAt + m_Duration); } }

        public MainModule main { get { return new MainModule(this); } }

        // Unity's defaults: children play and stop with their parent system.
        public void Play(bool withChildren = true)
        {
            foreach (var ps in Family(withChildren)) { ps.playing = true; ps.startAt = Time.time; }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (var ps in Family(withChildren)) ps.playing = false;
        }

        // Play On Awake: its object has just become active.
        internal void Awaken()
        {
            if (m_PlayOnAwake) Play(false);
        }

        // Ticked by the stand-in loop with the animators: a system whose duration is over stops, and with Stop Action
        // Disable its object goes off.
        internal void Tick()
        {
            if (!playing || isPlaying || !gameObject.activeInHierarchy) return;
            playing = false;
            if (m_StopAction == ParticleSystemStopAction.Disable) gameObject.SetActive(false);
        }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration { get { return system.m_Duration; } set { system.m_Duration = value; } }
            public bool loop { get { return system.m_Looping; } set { system.m_Looping = value; } }
            public MinMaxCurve startRotation { get { return system.m_StartRotation; } set { system.m_StartRotation = value; } }
            public ParticleSystemStopAction stopAction { get { return system.m_StopAction; } set { system.m_StopAction = value; } }
        }

        [Serializable]
        public struct MinMaxCurve
        {
            [SerializeField] float m_Constant;
            public MinMaxCurve(float constant) { m_Constant = constant; }
            public float constant { get { return m_Constant; } set { m_Constant = value; } }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }

    public enum ParticleSystemStopAction { None, Disable }
}
