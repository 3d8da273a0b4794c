// Stand-in for UnityEngine.AudioSource (the sound device): keeps its state, plays on virtual unscaled time, logs each sound started.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;

        bool playing;
        float startAt;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        /// <summary>True from Play until the clip's length has passed, or until stopped; always while looping.</summary>
        public bool isPlaying
        {
            get { return playing && m_Clip != null && (m_Loop || Time.unscaledTime < startAt + m_Clip.length); }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            if (m_Clip == null || !isActiveAndEnabled) return;
            playing = true;
            startAt = Time.unscaledTime + Math.Max(0f, delay);
            StandIn.SoundLog.Record(m_Clip, delay);
        }

        public void Stop() { playing = false; }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>The clips the audio sources started, in order, for the start program and the tests.</summary>
    public static class SoundLog
    {
        static readonly List<string> played = new List<string>();

        public static IReadOnlyList<string> Played { get { return played; } }
        public static void Clear() { played.Clear(); }

        internal static void Record(AudioClip clip, float delay)
        {
            played.Add(clip.name);
            Console.WriteLine(delay > 0f ? "[Audio] play " + clip.name + " (in " + delay + " s)" : "[Audio] play " + clip.name);
        }
    }
}
