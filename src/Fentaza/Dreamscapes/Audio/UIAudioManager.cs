using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Audio
{
    /// <summary>
    /// Sounds of the game's windows; they are effects, so they play only while the player's SFX setting is on.
    /// </summary>
    public class UIAudioManager : MonoBehaviour
    {
        [Inject] private PlayerAudioSettingData playerAudioSettingData;

        public AudioSource audioSource;
        public AudioClip audioPlayOnEffect;

        /// <summary>
        /// One tick of the extra moves counting in after a play-on.
        /// </summary>
        public void PlayAudioPlayOnEffect()
        {
            if (playerAudioSettingData.isSfxOn.Value)
            {
                audioSource.clip = audioPlayOnEffect;
                audioSource.Play();
            }
        }
    }
}
