using UniRx;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Audio
{
    /// <summary>
    /// Background music: each transition switches the clip on musicSource (the clip set on it in the scene starts
    /// with the scene); a jingle stops the music and plays once on jingleSource. Music plays only while the player's
    /// music setting is on.
    /// </summary>
    public class BGMManager : MonoBehaviour
    {
        [Inject] private PlayerAudioSettingData playerAudioSettingData;
        [Inject] private PlayerAudioSettingDataMutator playerAudioSettingDataMutator;

        public AudioSource musicSource;
        public AudioSource jingleSource;

        public AudioClip matchThreeMusic;
        public AudioClip sugarRushMusic;
        public AudioClip winMusic;
        public AudioClip loseContinueMusic;
        public AudioClip loseRetryMusic;
        public AudioClip sugarRushJingle;

        void Start()
        {
            playerAudioSettingData.isMusicOn.Subscribe(isOn => ApplyMusic(isOn)).AddTo(this);
        }

        /// <summary>
        /// Saved as the player's setting; the music follows it.
        /// </summary>
        public void SetMusic(bool isOn)
        {
            playerAudioSettingDataMutator.SetMusicOn(isOn);
        }

        public void TransitionToMatchThree()
        {
            TransitionTo(matchThreeMusic);
        }

        /// <summary>
        /// Starts the match-three music over from its beginning.
        /// </summary>
        public void ReplayMatchThree()
        {
            musicSource.Stop();
            TransitionTo(matchThreeMusic);
        }

        public void TransitionToSugarRush()
        {
            TransitionTo(sugarRushMusic);
        }

        public void TransitionToWin()
        {
            TransitionTo(winMusic);
        }

        public void TransitionToLoseContinue()
        {
            TransitionTo(loseContinueMusic);
        }

        public void TransitionToLoseRetry()
        {
            TransitionTo(loseRetryMusic);
        }

        public void PlayJingleSugarRushAudio()
        {
            musicSource.Stop();
            jingleSource.clip = sugarRushJingle;
            if (playerAudioSettingData.isMusicOn.Value)
            {
                jingleSource.Play();
            }
        }

        /// <summary>
        /// A transition to the clip already playing keeps it going.
        /// </summary>
        private void TransitionTo(AudioClip clip)
        {
            if (musicSource.clip == clip && musicSource.isPlaying)
            {
                return;
            }
            musicSource.Stop();
            musicSource.clip = clip;
            ApplyMusic(playerAudioSettingData.isMusicOn.Value);
        }

        private void ApplyMusic(bool isOn)
        {
            if (!isOn)
            {
                musicSource.Stop();
                jingleSource.Stop();
            }
            else if (!musicSource.isPlaying)
            {
                musicSource.Play();
            }
        }
    }
}
