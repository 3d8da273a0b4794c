/*
 * Connects cinematic sound cues to the audio system through a static event. Any code can call
 * PlayAudio with an audio id, and every instance that has run Initialize receives it. Each
 * receiving instance looks the clip up in its injected audio database and plays it as an
 * environment effect. Dispose unsubscribes the instance again.
 */
namespace Fentaza.Dreamscapes.Environment.Cinematic
{
    using System;
    using Fentaza.Dreamscapes.Audio;
    using UniRx;
    using UnityEngine;
    using Zenject;

    public class EnvironmentSFXPlayer : IInitializable, IDisposable
    {       
        public delegate void PlayAudioHandler(string id);
        public static event PlayAudioHandler PlayAudioE;

        [Inject]
        public EnvironmentCinematicAudioDatabase audioDatabase;

        /// <summary>
        /// Does nothing when no instance is initialized; with several initialized instances, each
        /// one plays the clip.
        /// </summary>
        public static void PlayAudio(string id)
        {
            if (PlayAudioE != null)
            {
                PlayAudioE(id);
            }
        }

        private void PlayClip(string id)
        {
            AudioClip clip = audioDatabase.GetItemById(id).Audio;
            AudioControlManager.Instance.sfxManager.PlayEnvironmentEffect(clip, 1.0f);
        }

        public void Initialize()
        {
            // Zenject calls this after injection, so audioDatabase is set before any clip can be
            // requested.
            PlayAudioE += this.PlayClip;
        }

        public void Dispose()
        {
            PlayAudioE -= this.PlayClip;
        }
    }    
}
