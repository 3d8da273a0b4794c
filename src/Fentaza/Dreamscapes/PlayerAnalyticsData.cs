/*
 * Holds the player's analytics counters and text values as eight serialized properties. Each
 * property is created once in the constructor, so none of them starts out null. The string key
 * constants sit outside the data contract.
 */
using System.Runtime.Serialization;
using System;

namespace Fentaza.Dreamscapes
{
    [Serializable]
    [DataContract]
    public class PlayerAnalyticsData
    {
        /// <summary>
        /// Each setter is private, so outside code changes the value held inside the property
        /// object and cannot swap the object itself. Anything holding a reference to it therefore
        /// keeps seeing the same instance.
        /// </summary>
        [DataMember]
        public ObscuredIntReactiveProperty sessionCount { get; private set; }
        [DataMember]
        public ObscuredStringReactiveProperty lastLevelPlayedName { get; private set; }
        [DataMember]
        public ObscuredIntReactiveProperty questFinishCount { get; private set; }
        [DataMember]
        public ObscuredIntReactiveProperty playId { get; private set; }
        [DataMember]
        public ObscuredIntReactiveProperty iapCount { get; private set; }
        [DataMember]
        public ObscuredStringReactiveProperty firstPlayDate { get; private set; }
        [DataMember]
        public ObscuredStringReactiveProperty lastPlayDate { get; private set; }
        [DataMember]
        public ObscuredStringReactiveProperty lastWinStreakId { get; private set; }

        /// <summary>
        /// These constants have no DataMember attribute and are not instance state, so they never
        /// appear in the serialized data. Only seven of the eight properties have a matching key
        /// here.
        /// </summary>
        public const string PLAYER_SESSION_COUNT_KEY = "sessionCount";
        public const string PLAYER_LAST_LEVEL_PLAYED_KEY = "lastLevelNamePlayed";
        public const string PLAYER_QUEST_FINISH_COUNT_KEY = "questFinishCount";
        public const string PLAYER_PLAY_ID_KEY = "playID";
        public const string PLAYER_IAP_COUNT_KEY = "IAPCount";
        public const string PLAYER_FIRST_PLAY_DATE_KEY = "FirstPlayDate";
        public const string PLAYER_LAST_PLAY_DATE_KEY = "LastPlayDate";

        /// <summary>
        /// This is a prefix meant to start a key, not a whole key.
        /// </summary>
        public const string PREFIX_PLAYER_TUTORIAL_FINISH_ANALYTICS_KEY = "TutorFinAnalytics-";


        public PlayerAnalyticsData()
        {
            sessionCount = new ObscuredIntReactiveProperty();
            lastLevelPlayedName = new ObscuredStringReactiveProperty();
            questFinishCount = new ObscuredIntReactiveProperty();
            playId = new ObscuredIntReactiveProperty();
            iapCount = new ObscuredIntReactiveProperty();
            firstPlayDate = new ObscuredStringReactiveProperty();
            lastPlayDate = new ObscuredStringReactiveProperty();
            // lastWinStreakId is the only property given an explicit initial value in its
            // constructor call.
            lastWinStreakId = new ObscuredStringReactiveProperty(string.Empty);
        }

    }
}
