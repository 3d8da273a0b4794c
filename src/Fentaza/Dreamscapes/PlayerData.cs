/*
 * Gathers the nine player-data sections into one serialized object. The constructor creates a
 * fresh instance of each section, so every section starts out non-null.
 */
using System.Runtime.Serialization;
using System;
using UniRx;

namespace Fentaza.Dreamscapes
{
    [Serializable]
    [DataContract]
    public class PlayerData
    {
        /// <summary>
        /// These are public fields rather than private-setter properties, so any caller can replace
        /// a whole section.
        /// </summary>
        [DataMember]
        public PlayerStateData playerStateData;
        [DataMember]
        public PlayerBoosterData playerBoosterData;
        [DataMember]
        public PlayerQuestData playerQuestData;
        [DataMember]
        public PlayerDecorationData playerDecorationData;
        [DataMember]
        public PlayerTutorialData playerTutorialData;
        [DataMember]
        public PlayerAudioSettingData playerAudioSettingData;
        [DataMember]
        public PlayerAnalyticsData playerAnalyticsData;
        [DataMember]
        public PlayerIAPData playerIAPData;
        [DataMember]
        public PlayerSaveMetaData playerSaveMetaData;

        /// <summary>
        /// These sections are made with new, so they are separate objects from the singletons that
        /// GlobalDataInstaller binds for the same types, unless some code assigns one to the other.
        /// </summary>
        public PlayerData()
        {
            playerStateData = new PlayerStateData();
            playerBoosterData = new PlayerBoosterData();
            playerQuestData = new PlayerQuestData();
            playerDecorationData = new PlayerDecorationData();
            playerTutorialData = new PlayerTutorialData();
            playerAudioSettingData = new PlayerAudioSettingData();
            playerAnalyticsData = new PlayerAnalyticsData();
            playerIAPData = new PlayerIAPData();
            playerSaveMetaData = new PlayerSaveMetaData();
        }
    }
}
