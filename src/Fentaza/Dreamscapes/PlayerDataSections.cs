/*
 * Plain data records for the saved player state, split into sections: general state and
 * currencies, purchase and offer history, tutorials, quests and save metadata. Each field marked
 * DataMember is part of the serialized contract. Most values are reactive properties or
 * collections of obscured types, so other code can observe changes to them. The explicit
 * constructors create every reference member, so a freshly built section has no null collections
 * or properties; the key constants are not data members and are not serialized.
 */
using ES2Types;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using UniRx;
using UnityEngine;

namespace Fentaza.Dreamscapes{
[Serializable, DataContract]
public class PlayerStateData
{
    /// <summary>
    /// These constants hold the same strings as the level, coin, life, life-last-added, star,
    /// ever-play-on and area-progress keys in PlayerProgress, so changing one side alone makes the
    /// two refer to different entries.
    /// </summary>
    public const string PLAYER_LEVEL_KEY = "GameLevel";
    public const string PLAYER_COIN_KEY = "PlayerGameCoin";
    public const string PLAYER_LIFE_KEY = "PlayerGameLife2";
    public const string PLAYER_LIFE_LAST_ADDED_KEY = "PlayerGameLifeLastAdded2";
    public const string PLAYER_STAR_KEY = "PlayerGameStar";
    public const string PLAYER_AREA_PROGRESS_KEY = "AreaProgressIndex";
    public const string PLAYER_EVER_PLAY_ON_KEY = "PlayerGameEverPlayOn";
    public const string PLAYER_VALID_WATCH_ADS_LIFE_TIME_KEY = "PlayerValidWatchAdsLifeTime";
    public const string PLAYER_CURRENT_LANGUAGE_KEY = "PlayerCurrentLanguage";

    /// <summary>
    /// The setters are private, so outside code changes these values through each reactive
    /// property's Value rather than replacing the property, which keeps existing subscriptions
    /// attached to the same object.
    /// </summary>
    [DataMember]public ObscuredIntReactiveProperty level { get; private set; }
    [DataMember]public ObscuredIntReactiveProperty coin { get; private set; }
    [DataMember]public ObscuredIntReactiveProperty life { get; private set; }
    [DataMember]public ObscuredDoubleReactiveProperty lifeLastChanged { get; private set; }
    [DataMember]public ObscuredIntReactiveProperty star { get; private set; }
    [DataMember]public ObscuredIntReactiveProperty currentAreaProgress { get; private set; }
    [DataMember]public ObscuredBoolReactiveProperty playerEverPlayOn { get; private set; }
    [DataMember]public ObscuredStringReactiveProperty validWatchAdsLifeTime { get; private set; }
    [DataMember]public ObscuredStringReactiveProperty currentLanguage { get; private set; }
    [DataMember]public ObscuredDoubleReactiveProperty unlimitedLifeRemainingTime { get; private set; }
    [DataMember]public ObscuredIntReactiveProperty playerWinStreakCount { get; private set; }
    [DataMember]public ObscuredIntReactiveProperty playerWinStreakResetableCount { get; private set; }
    [DataMember]public ObscuredStringReactiveProperty playerWinStreakLastEventId { get; private set; }
    [DataMember]public ObscuredIntReactiveProperty playerLoseStreakCount { get; private set; }
    [DataMember]public ObscuredIntReactiveProperty playerGownWinLevelCount { get; private set; }
    [DataMember]public ObscuredStringReactiveProperty playerGownWinLevelLastEventId { get; private set; }
    [DataMember]public ObscuredDoubleReactiveProperty lastLoadoutAds { get; private set; }
    /// <summary>
    /// Rewarded-ad watches left and the time they last changed, per rewarded-ad id.
    /// </summary>
    [DataMember]public Dictionary<string, int> watchRewardAdsTryCount;
    [DataMember]public Dictionary<string, double> watchRewardAdsLastChanged;

    public PlayerStateData() {
        level = new ObscuredIntReactiveProperty ();
        coin = new ObscuredIntReactiveProperty ();
        life = new ObscuredIntReactiveProperty ();
        lifeLastChanged = new ObscuredDoubleReactiveProperty ();
        star = new ObscuredIntReactiveProperty ();
        currentAreaProgress = new ObscuredIntReactiveProperty ();
        playerEverPlayOn = new ObscuredBoolReactiveProperty ();
        validWatchAdsLifeTime = new ObscuredStringReactiveProperty ();
        // Three string properties start as string.Empty, unlike validWatchAdsLifeTime and
        // previousQuestId, which use the parameterless constructor.
        currentLanguage = new ObscuredStringReactiveProperty(string.Empty);
        unlimitedLifeRemainingTime = new ObscuredDoubleReactiveProperty ();
        playerWinStreakCount = new ObscuredIntReactiveProperty ();
        playerWinStreakResetableCount = new ObscuredIntReactiveProperty ();
        playerWinStreakLastEventId = new ObscuredStringReactiveProperty(string.Empty);
        playerLoseStreakCount = new ObscuredIntReactiveProperty ();
        playerGownWinLevelCount = new ObscuredIntReactiveProperty ();
        playerGownWinLevelLastEventId = new ObscuredStringReactiveProperty(string.Empty);
        lastLoadoutAds = new ObscuredDoubleReactiveProperty ();
        watchRewardAdsTryCount = new Dictionary<string, int>();
        watchRewardAdsLastChanged = new Dictionary<string, double>();
    }
}

[Serializable, DataContract]
public class PlayerIAPData
{
    public const string PLAYER_IAP_SCHEDULE_DATE_ENCOUNTER_KEY = "PlayerIAPScheduleDateEncounter";
    public const string PLAYER_IAP_SCHEDULE_LEVEL_ENCOUNTER_KEY = "PlayerIAPScheduleLevelEncounter";
    public const string PLAYER_IAP_BUY_COUNT_KEY = "PlayerIAPBuyCount";
    public const string PLAYER_IAP_CLAIM_REWARD = "PlayerClaimReward";
    public const string PLAYER_IAP_TYPE = "PlayerIAPType";

    [DataMember]public Dictionary<string, string> iapScheduleEndDate;
    [DataMember]public Dictionary<string, int> iapLastLevelMet;
    [DataMember]public Dictionary<string, int> buyIAPCountList;
    /// <summary>
    /// claimRewardList is a reactive collection, so additions and removals can be observed, while
    /// the three dictionaries above raise no change events.
    /// </summary>
    [DataMember]public ObscuredStringReactiveCollection claimRewardList;
    [DataMember]public ObscuredStringReactiveProperty playerIAPType;
    /// <summary>
    /// Segmented offers: the one on offer now, when an offer was last shown, and the ids shown,
    /// bought (once per purchase) and rejected.
    /// </summary>
    [DataMember]public string activeOfferBundleId;
    [DataMember]public DateTime lastTimeShowOffer;
    [DataMember]public List<string> showedOffers;
    [DataMember]public List<string> boughtOffers;
    [DataMember]public List<string> rejectedOffers;
    /// <summary>
    /// Neither total is set in the constructor, so a fresh record has zero transactions and a sum
    /// of 0f.
    /// </summary>
    [DataMember]public int totalIapTransactionCount;
    [DataMember]public float sumIapTransaction;

    public PlayerIAPData() {
        iapScheduleEndDate = new Dictionary<string, string>();
        iapLastLevelMet = new Dictionary<string, int>();
        buyIAPCountList = new Dictionary<string, int>();
        claimRewardList = new ObscuredStringReactiveCollection();
        playerIAPType = new ObscuredStringReactiveProperty(string.Empty);
        activeOfferBundleId = string.Empty;
        // DateTime.MinValue compares earlier than any real time, so elapsed time measured from it
        // is larger than any real interval.
        lastTimeShowOffer = DateTime.MinValue;
        showedOffers = new List<string>();
        boughtOffers = new List<string>();
        rejectedOffers = new List<string>();
    }
}

[Serializable, DataContract]
public class PlayerTutorialData {
    /// <summary>
    /// Same string as PlayerProgress.TutorialsDoneSaveKey.
    /// </summary>
    public const string PLAYER_ENVIRONMENT_TUTORIAL_CLEAR_KEY = "TutorialsDone";
    /// <summary>
    /// A prefix rather than a full key: PlayerProgress prepends the same string to a tutorial
    /// sequence name, e.g. TutorClear plus Intro gives TutorClearIntro.
    /// </summary>
    public const string PREFIX_PLAYER_MATCH_THREE_TUTORIAL_CLEAR_KEY = "TutorClear";

    [DataMember]public ObscuredStringReactiveCollection tutorialDoneKeys;

    public PlayerTutorialData() {
        tutorialDoneKeys = new ObscuredStringReactiveCollection();
    }
}

[Serializable, DataContract]
public class PlayerQuestData
{
    public const string PLAYER_ACTIVE_QUEST_KEY = "PlayerGameQuestActive";
    public const string PLAYER_FINISHED_QUEST_KEY = "PlayerGameQuestFinished";
    public const string PLAYER_PREVIOUS_QUEST_ID_KEY = "PlayerGameQuestPreviousQuest";
    public const string PLAYER_LAST_DAY_QUEST_SHOWN_KEY = "PlayerGameQuestLastDayQuestShown";

    [DataMember]public ObscuredStringReactiveCollection activeQuest;
    [DataMember]public ObscuredStringReactiveCollection finishedQuest;
    [DataMember]public ObscuredStringReactiveProperty previousQuestId;
    [DataMember]public ObscuredIntReactiveProperty lastDayQuestShown;

    public PlayerQuestData() {
        activeQuest = new ObscuredStringReactiveCollection();
        finishedQuest = new ObscuredStringReactiveCollection();
        previousQuestId = new ObscuredStringReactiveProperty();
        // Starts at -1 instead of 0, so a fresh record differs from one that has stored day 0.
        lastDayQuestShown = new ObscuredIntReactiveProperty(-1);
    }
}

[Serializable, DataContract]
public class PlayerSaveMetaData
{
    public const string PLAYER_META_DATA_LAST_UPDATE_TIME_KEY = "DataLastUpdateTime";
    public const string PLAYER_META_DATA_APP_VERSION_KEY = "AppVersion";
    public const string PLAYER_META_DATA_EVER_RATE_US_KEY = "EverRateUs";

    /// <summary>
    /// The quoted GMT is copied as literal text, and zzz writes the offset, which is +00:00 for the
    /// DateTimeOffset.UtcNow value used below.
    /// </summary>
    public const string LAST_UPDATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss \"GMT\"zzz";

    public const string LOCAL_NOTIFICATION_KEY = "LocalNotification";

    [DataMember]public ObscuredStringReactiveProperty lastUpdateTime;
    [DataMember]public ObscuredStringReactiveProperty appVersion;
    [DataMember]public ObscuredBoolReactiveProperty everRateus;

    public PlayerSaveMetaData() {
        // A new instance is stamped with the time it was constructed; PlayerDataResolver compares
        // local and cloud data by their last update time.
        lastUpdateTime = new ObscuredStringReactiveProperty(DateTimeOffset.UtcNow.ToString(LAST_UPDATE_TIME_FORMAT));
        appVersion = new ObscuredStringReactiveProperty("0.0");
        everRateus = new ObscuredBoolReactiveProperty(false);
    }
}

[Serializable, DataContract]
public class PlayerIAPEncounterData
{
    /// <summary>
    /// Private, yet still part of the contract, because DataMember opts a member in regardless of
    /// its access level.
    /// </summary>
    [DataMember]private ObscuredString scheduleID;
}
}
