using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Audio
{
    /// <summary>
    /// Sound effects on a pool of AudioSources (this object's and its children's; one more is added when all are
    /// busy). Effects play only while the player's SFX setting is on; turning it off stops those playing.
    /// </summary>
    public class SFXManager : MonoBehaviour
    {
        [Inject] private PlayerAudioSettingData playerAudioSettingData;
        [Inject] private PlayerAudioSettingDataMutator playerAudioSettingDataMutator;

        /// <summary>
        /// The effects played by id (AudioCategoryItemData.audioItem): a clip's id is its name.
        /// </summary>
        public List<AudioClip> sfxClips = new List<AudioClip>();
        public AudioClip swapClip;
        public AudioClip swapBackClip;

        private List<AudioSource> audioSources;

        void Awake()
        {
            audioSources = new List<AudioSource>(GetComponentsInChildren<AudioSource>());
        }

        void Start()
        {
            playerAudioSettingData.isSfxOn.Subscribe(isOn => {
                if (!isOn)
                {
                    foreach (AudioSource source in audioSources)
                    {
                        source.Stop();
                    }
                }
            }).AddTo(this);
        }

        /// <summary>
        /// Saved as the player's setting; the effects follow it.
        /// </summary>
        public void SetSFX(bool isOn)
        {
            playerAudioSettingDataMutator.SetSFXOn(isOn);
        }

        public void PlaySFX(string audioItem)
        {
            Play(FindClip(audioItem), false, false, 1f);
        }

        public void StopSFX(string audioItem)
        {
            StopAudioClip(FindClip(audioItem));
        }

        /// <summary>
        /// isSwapBack: the sound of a swap that made no match moving back.
        /// </summary>
        public void PlaySwapSound(bool isSwapBack)
        {
            Play(isSwapBack ? swapBackClip : swapClip, false, false, 1f);
        }

        public void PlayTileDecorationEffect(AudioClip clip, bool onlyPlayOne = true, bool loop = false)
        {
            Play(clip, onlyPlayOne, loop, 1f);
        }

        public void PlayVOEffect(AudioClip clip, bool onlyPlayOne, bool loop)
        {
            Play(clip, onlyPlayOne, loop, 1f);
        }

        public void PlayEnvironmentEffect(AudioClip clip, float volume)
        {
            Play(clip, false, false, volume);
        }

        public void StopAudioClip(AudioClip clip)
        {
            foreach (AudioSource source in audioSources)
            {
                if (source.clip == clip)
                {
                    source.Stop();
                }
            }
        }

        private AudioClip FindClip(string audioItem)
        {
            return sfxClips.Find(clip => clip != null && clip.name == audioItem);
        }

        /// <summary>
        /// With onlyPlayOne a clip already playing is not started again.
        /// </summary>
        private void Play(AudioClip clip, bool onlyPlayOne, bool loop, float volume)
        {
            if (clip == null || !playerAudioSettingData.isSfxOn.Value)
            {
                return;
            }

            AudioSource idleSource = null;
            foreach (AudioSource source in audioSources)
            {
                if (!source.isPlaying)
                {
                    if (idleSource == null)
                    {
                        idleSource = source;
                    }
                }
                else if (onlyPlayOne && source.clip == clip)
                {
                    return;
                }
            }

            if (idleSource == null)
            {
                idleSource = gameObject.AddComponent<AudioSource>();
                audioSources.Add(idleSource);
            }
            idleSource.clip = clip;
            idleSource.loop = loop;
            idleSource.volume = volume;
            idleSource.Play();
        }
    }
}
