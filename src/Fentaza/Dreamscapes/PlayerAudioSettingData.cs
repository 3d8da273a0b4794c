/*
 * Holds the player's music and sound-effect switches as two serialized bool properties, created in
 * the constructor so neither is null. The two key constants are not serialized.
 */
using System.Runtime.Serialization;
using System;

namespace Fentaza.Dreamscapes
{
    [Serializable]
    [DataContract]
    public class PlayerAudioSettingData
    {
        [DataMember]
        public ObscuredBoolReactiveProperty isMusicOn { get; private set; }
        [DataMember]
        public ObscuredBoolReactiveProperty isSfxOn { get; private set; }


        public const string PLAYER_MUSIC_ENABLED_KEY = "Music";
        public const string PLAYER_SFX_ENABLED_KEY = "SFX";

        public PlayerAudioSettingData()
        {
            isMusicOn = new ObscuredBoolReactiveProperty();
            isSfxOn = new ObscuredBoolReactiveProperty();
        }

    }
}
