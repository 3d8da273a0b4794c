// Stand-in for UnityEngine.ParticleSystem: keeps its playing state and main-module settings; a non-looping system stops after its duration.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Looping = true;
        [SerializeField] MinMaxCurve m_StartRotation;

        bool playing;
        float startAt;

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
}
