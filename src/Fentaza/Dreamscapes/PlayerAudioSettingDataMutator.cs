/*
 * Turns music and sound effects on or off by writing the boolean straight into the matching field
 * of the injected PlayerAudioSettingData, one field per method, with no other state or call order
 * involved.
 */
namespace Fentaza.Dreamscapes
{
    using System;
    using UnityEngine;
    using Zenject;

    public class PlayerAudioSettingDataMutator
    {
        [Inject] private PlayerAudioSettingData playerAudioSettingData;

        // public ================================================= //
        public PlayerAudioSettingDataMutator()
        {

        }

        public void SetMusicOn(Boolean enabled)
        {
            this.playerAudioSettingData.isMusicOn.Value = enabled;
        }

        public void SetSFXOn(Boolean enabled)
        {
            this.playerAudioSettingData.isSfxOn.Value = enabled;
        }
    } // PlayerAudioSettingDataMutator
} // Fentaza.Dreamscapes
