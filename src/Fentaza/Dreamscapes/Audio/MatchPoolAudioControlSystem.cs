using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Audio
{
    /// <summary>
    /// Match-three sounds, each on an AudioPool so repeats overlap. Matches reserve their sound during a frame and
    /// one plays at its end (making an explosive before a plain match), so simultaneous matches make one sound.
    /// Sounds play only while the player's SFX setting is on.
    /// </summary>
    public class MatchPoolAudioControlSystem : MonoBehaviour
    {
        [Inject] private PlayerAudioSettingData playerAudioSettingData;

        public MatchSoundController normalMatchSoundController;
        public AudioPool makeExplosiveAudio;
        public AudioPool stripeAudio;
        public AudioPool areaAudio;
        public AudioPool flyingAudio;
        public AudioPool rainbowAudio;
        public AudioPool comboAudio;
        public AudioPool arrowArriveAudio;

        private bool isNormalMatchReserved;
        private bool isMakeExplosiveReserved;

        public void ReserveMatchAudio(AudioMatchType audioMatchType)
        {
            if (audioMatchType == AudioMatchType.MAKE_EXPLOSIVE)
            {
                isMakeExplosiveReserved = true;
            }
            else
            {
                isNormalMatchReserved = true;
            }
        }

        /// <summary>
        /// isCombo: two explosives set off together, which has a sound of its own.
        /// </summary>
        public void PlayExplosiveAudio(ExplosiveType explosiveType, bool isCombo = false)
        {
            if (isCombo)
            {
                Play(comboAudio);
                return;
            }
            switch (explosiveType)
            {
                case ExplosiveType.STRIPE:
                    Play(stripeAudio);
                    break;
                case ExplosiveType.AREA:
                    Play(areaAudio);
                    break;
                case ExplosiveType.FLYING:
                    Play(flyingAudio);
                    break;
                case ExplosiveType.RAINBOW:
                    Play(rainbowAudio);
                    break;
            }
        }

        /// <summary>
        /// A flying bomb reaching its target.
        /// </summary>
        public void PlayArrowArriveAudio()
        {
            Play(arrowArriveAudio);
        }

        void LateUpdate()
        {
            if (isMakeExplosiveReserved)
            {
                Play(makeExplosiveAudio);
            }
            else if (isNormalMatchReserved)
            {
                normalMatchSoundController.PlayMatchSound(0);
            }
            isMakeExplosiveReserved = false;
            isNormalMatchReserved = false;
        }

        private void Play(AudioPool audioPool)
        {
            if (playerAudioSettingData.isSfxOn.Value)
            {
                audioPool.PlaySound();
            }
        }
    }
}
