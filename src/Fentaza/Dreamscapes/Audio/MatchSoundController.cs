using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Audio
{
    /// <summary>
    /// The plain match sound, one AudioPool a match level (a level past the last pool plays the last one). Plays
    /// only while the player's SFX setting is on.
    /// </summary>
    public class MatchSoundController : MonoBehaviour
    {
        [Inject] private PlayerAudioSettingData playerAudioSettingData;

        public AudioPool[] matchLevelAudios;

        public void PlayMatchSound(int matchLevel)
        {
            if (playerAudioSettingData.isSfxOn.Value)
            {
                matchLevelAudios[Mathf.Min(matchLevel, matchLevelAudios.Length - 1)].PlaySound();
            }
        }
    }
}
