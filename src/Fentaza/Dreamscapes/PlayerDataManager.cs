/*
 * Persists player progress to encrypted local files through ES2 and loads it back into the
 * injected player data objects. Each category (state, boosters, quests, decorations, tutorial,
 * audio, analytics, IAP, save meta) has a parameterless save that reads the live injected data
 * object, an overload that takes the value directly, and usually a FromObject variant that reads a
 * PlayerData instead. All of these end in generic helpers that write one value under a fixed
 * string key. LoadLocalPlayerData goes the other way: it reads each key, writing a default first
 * when the key is absent, and hands the result to the matching mutator. Initialize builds the ES2
 * and JSON settings and then loads. Other code should therefore save only after that load, so
 * current values are not overwritten with defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;

#pragma warning disable 0108
namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Registered with Zenject as IInitializable, so Initialize runs once after injection and loads
    /// the saved data; Dispose has no work to do.
    /// </summary>
    public class PlayerDataManager : IInitializable, IDisposable
    {
        /// <summary>
        /// Announcement entries are stored under this prefix followed by the announcement id,
        /// giving one key per announcement, each holding the day number on which it was dismissed.
        /// </summary>
        private const string PREFIX_PLAYER_ANNOUNCEMENT_ENCOUNTER_DAY_COUNT = "AN_DAY_COUNT-";
        
        /// <summary>
        /// Read-side objects: the parameterless Save methods take their current values from these,
        /// and LoadLocalPlayerDataObject bundles them into a PlayerData.
        /// </summary>
        [Inject] private GameConfigGetter               gameConfigGetter;
        [Inject] private PlayerStateData                playerStateData;
        [Inject] private PlayerBoosterData              playerBoosterData;
        [Inject] private PlayerQuestData                playerQuestData;
        [Inject] private PlayerDecorationData           playerDecorationData;
        [Inject] private PlayerTutorialData             playerTutorialData;
        [Inject] private PlayerAudioSettingData         playerAudioSettingData;
        [Inject] private PlayerAnalyticsData            playerAnalyticsData;
        [Inject] private PlayerIAPData                  playerIAPData;
        [Inject] private PlayerSaveMetaData             playerSaveMetaData;
        [Inject] private PlayerPeriodicChallengeDataContainer playerPeriodicChallengeDataContainer;
        
        /// <summary>
        /// Write-side objects: LoadLocalPlayerData pushes every loaded value through these setters
        /// rather than assigning fields of the data objects directly.
        /// </summary>
        [Inject] private PlayerStateDataMutator         playerStateDataMutator;
        [Inject] private PlayerBoosterDataMutator       playerBoosterDataMutator;
        [Inject] private PlayerQuestDataMutator         playerQuestDataMutator;
        [Inject] private PlayerDecorationDataMutator    playerDecorationDataMutator;
        [Inject] private PlayerTutorialDataMutator      playerTutorialDataMutator;
        [Inject] private PlayerAudioSettingDataMutator  playerAudioSettingDataMutator;
        [Inject] private PlayerAnalyticsDataMutator     playerAnalyticsDataMutator;
        [Inject] private PlayerIAPDataMutator           playerIAPDataMutator;
        [Inject] private PlayerSaveMetaDataMutator      playerSaveMetaDataMutator;
        [Inject] private PlayerPeriodicChallengeDataMutator playerPeriodicChallengeDataMutator;
        
        /// <summary>
        /// Shared by every ES2 call; built by InitSaveSetting and lazily rebuilt by the helpers
        /// when still null.
        /// </summary>
        private ES2Settings saveSetting;
        /// <summary>
        /// Used for export in LoadLocalPlayerDataJSON; type names are emitted only where needed,
        /// because of TypeNameHandling.Auto.
        /// </summary>
        private JsonSerializerSettings jsonSerializerSetting;
        /// <summary>
        /// Used for import in LoadPlayerDataFromJSON; TypeNameHandling.None means any type names in
        /// the input are not used to choose concrete types.
        /// </summary>
        private JsonSerializerSettings jsonDeserializerSetting;
        
        #region Save Data Functions
        /// <summary>
        /// Writes all seven analytics keys from the live analytics data; each call overwrites the
        /// previous value under that key.
        /// </summary>
        public void SavePlayerAnalyticsData()
        {
            SaveSessionCountData();
            SaveLastLevelPlayedData();
            SaveQuestFinishCountData();
            SavePlayIdData();
            SaveIAPCountData();
            SaveFirstPlayDateData();
            SaveLastPlayDateData();
        }
        
        /// <summary>
        /// Same keys as SavePlayerAnalyticsData, but the values are read from the given PlayerData
        /// rather than the injected object.
        /// </summary>
        public void SavePlayerAnalyticsDataFromObject(PlayerData playerData) 
        {
            SaveSessionCountData(playerData.playerAnalyticsData.sessionCount.Value);
            SaveLastLevelPlayedData(playerData.playerAnalyticsData.lastLevelPlayedName.Value);
            SaveQuestFinishCountData(playerData.playerAnalyticsData.questFinishCount.Value);
            SavePlayIdData(playerData.playerAnalyticsData.playId.Value);
            SaveIAPCountData(playerData.playerAnalyticsData.iapCount.Value);
            SaveFirstPlayDateData(playerData.playerAnalyticsData.firstPlayDate.Value);
            SaveLastPlayDateData(playerData.playerAnalyticsData.lastPlayDate.Value);
        }
        
        public void SaveSessionCountData()
        {
            SaveSessionCountData(this.playerAnalyticsData.sessionCount.Value);
        }
        
        /// <summary>
        /// ObscuredInt is passed where SaveGameData&lt;int&gt; expects an int, so it is converted
        /// implicitly to a plain int before ES2 stores it.
        /// </summary>
        public void SaveSessionCountData(ObscuredInt value)
        {
            this.SaveGameData<int>("sessionCount", value);
        }
        
        public void SaveLastLevelPlayedData()
        {
            SaveLastLevelPlayedData(this.playerAnalyticsData.lastLevelPlayedName.Value);
        }
        
        /// <summary>
        /// The key text lastLevelNamePlayed differs from the property name, and LoadLocalPlayerData
        /// reads the same key, so the two must change together.
        /// </summary>
        public void SaveLastLevelPlayedData(ObscuredString value)
        {
            this.SaveGameData<string>("lastLevelNamePlayed", value);
        }
        
        public void SaveQuestFinishCountData()
        {
            SaveQuestFinishCountData(this.playerAnalyticsData.questFinishCount.Value);
        }
        
        public void SaveQuestFinishCountData(ObscuredInt value)
        {
            this.SaveGameData<int>("questFinishCount", value);
        }
        
        public void SavePlayIdData()
        {
            SavePlayIdData(this.playerAnalyticsData.playId.Value);
        }
        
        /// <summary>
        /// Key casing (playID) must match the read in LoadLocalPlayerData exactly, since ES2 keys
        /// are plain strings.
        /// </summary>
        public void SavePlayIdData(ObscuredInt value)
        {
            this.SaveGameData<int>("playID", value);
        }
        
        public void SaveIAPCountData()
        {
            SaveIAPCountData(this.playerAnalyticsData.iapCount.Value);
        }
        
        public void SaveIAPCountData(ObscuredInt value)
        {
            this.SaveGameData<int>("IAPCount", value);
        }
        
        public void SaveFirstPlayDateData()
        {
            SaveFirstPlayDateData(this.playerAnalyticsData.firstPlayDate.Value);
        }

        /// <summary>
        /// Dates are stored as plain strings; their format is whatever the analytics data already
        /// holds, and nothing here parses them.
        /// </summary>
        public void SaveFirstPlayDateData(ObscuredString value)
        {
            this.SaveGameData<string>("FirstPlayDate", value);
        }

        public void SaveLastPlayDateData()
        {
            SaveLastPlayDateData(this.playerAnalyticsData.lastPlayDate.Value);
        }

        public void SaveLastPlayDateData(ObscuredString value)
        {
            this.SaveGameData<string>("LastPlayDate", value);
        }
        
        /// <summary>
        /// Writes both audio toggles; on first load the defaults are true for both, so a missing
        /// file means music and sound effects are on.
        /// </summary>
        public void SavePlayerAudioData()
        {
            SavePlayerBGMData();
            SavePlayerSFXData();
        }
        
        public void SavePlayerAudioDataFromObject(PlayerData playerData) 
        {
            SavePlayerBGMData(playerData.playerAudioSettingData.isMusicOn.Value);
            SavePlayerSFXData(playerData.playerAudioSettingData.isSfxOn.Value);
        }
        
        public void SavePlayerBGMData()
        {
            SavePlayerBGMData(this.playerAudioSettingData.isMusicOn.Value);
        }
        
        /// <summary>
        /// The key is Music, not the property name; LoadLocalPlayerData reads the same key with a
        /// default of true.
        /// </summary>
        public void SavePlayerBGMData(ObscuredBool value)
        {
            this.SaveGameData<bool>("Music", value);
        }
        
        public void SavePlayerSFXData()
        {
            SavePlayerSFXData(this.playerAudioSettingData.isSfxOn.Value);
        }
        
        public void SavePlayerSFXData(ObscuredBool value)
        {
            this.SaveGameData<bool>("SFX", value);
        }
        
        /// <summary>
        /// Saves the shovel and the three boosters, each as an amount key plus an unlock key, so
        /// eight keys in total.
        /// </summary>
        public void SavePlayerBoosterData()
        {
            SavePlayerShovelData();
            SavePlayerBooster1Data();
            SavePlayerBooster2Data();
            SavePlayerBooster3Data();
        }
        
        public void SavePlayerBoosterDataFromObject(PlayerData playerData) 
        {
            // Each booster pair passes the amount first and the unlock flag second, matching the
            // parameter order of the per-booster save methods.
            SavePlayerShovelData(playerData.playerBoosterData.shovel.Value, playerData.playerBoosterData.shovelUnlocked.Value);
            SavePlayerBooster1Data(playerData.playerBoosterData.boosterStripeArea.Value, playerData.playerBoosterData.boosterStripeAreaUnlocked.Value);
            SavePlayerBooster2Data(playerData.playerBoosterData.boosterRainbow.Value, playerData.playerBoosterData.boosterRainbowUnlocked.Value);
            SavePlayerBooster3Data(playerData.playerBoosterData.boosterDoubleFlying.Value, playerData.playerBoosterData.boosterDoubleFlyingUnlocked.Value);
        }
        
        public void SavePlayerShovelData()
        {
            SavePlayerShovelData(this.playerBoosterData.shovel.Value, this.playerBoosterData.shovelUnlocked.Value);
        }
        
        /// <summary>
        /// Amount and unlock flag are written separately; if the second write fails, the first is
        /// already stored.
        /// </summary>
        public void SavePlayerShovelData(ObscuredInt value, ObscuredBool isUnlocked)
        {
            this.SaveGameData<int>("PlayerGameShovel", value);
            this.SaveGameData<bool>("PlayerGameShovelUnlock", isUnlocked);
        }
        
        public void SavePlayerBooster1Data()
        {
            SavePlayerBooster1Data(this.playerBoosterData.boosterStripeArea.Value, this.playerBoosterData.boosterStripeAreaUnlocked.Value);
        }
        
        /// <summary>
        /// Booster1 is stored under index 0 (stripe area), Booster2 under 1 (rainbow) and Booster3
        /// under 2 (double flying); LoadLocalPlayerData uses the same mapping, so these suffixes
        /// must not be renumbered on one side only.
        /// </summary>
        public void SavePlayerBooster1Data(ObscuredInt value, ObscuredBool isUnlocked)
        {
            this.SaveGameData<int>("PlayerGameBooster0", value);
            this.SaveGameData<bool>("PlayerGameBoosterUnlock0", isUnlocked);
        }
        
        public void SavePlayerBooster2Data()
        {
            SavePlayerBooster2Data(this.playerBoosterData.boosterRainbow.Value, this.playerBoosterData.boosterRainbowUnlocked.Value);
        }
        
        public void SavePlayerBooster2Data(ObscuredInt value, ObscuredBool isUnlocked)
        {
            this.SaveGameData<int>("PlayerGameBooster1", value);
            this.SaveGameData<bool>("PlayerGameBoosterUnlock1", isUnlocked);
        }
        
        public void SavePlayerBooster3Data()
        {
            SavePlayerBooster3Data(this.playerBoosterData.boosterDoubleFlying.Value, this.playerBoosterData.boosterDoubleFlyingUnlocked.Value);
        }
        
        public void SavePlayerBooster3Data(ObscuredInt value, ObscuredBool isUnlocked)
        {
            this.SaveGameData<int>("PlayerGameBooster2", value);
            this.SaveGameData<bool>("PlayerGameBoosterUnlock2", isUnlocked);
        }
        
        /// <summary>
        /// Purchased decorations are written before the index map; the two keys are independent, so
        /// the order has no effect on what is stored.
        /// </summary>
        public void SavePlayerDecorationData()
        {
            SavePlayerPurchasedDecorationData();
            SavePlayerDecorationIndexesData();
        }
        
        public void SavePlayerDecorationDataFromObject(PlayerData playerData) 
        {
            SavePlayerPurchasedDecorationData(playerData.playerDecorationData.purchasedDecorations);
            SavePlayerDecorationIndexesData(playerData.playerDecorationData.DecorationsIndexes);
        }
        
        public void SavePlayerPurchasedDecorationData()
        {
            SavePlayerPurchasedDecorationData(this.playerDecorationData.purchasedDecorations);
        }
        
        /// <summary>
        /// The whole dictionary replaces the stored one; an empty dictionary clears all saved
        /// indexes.
        /// </summary>
        public void SavePlayerDecorationIndexesData(Dictionary<string, int> value)
        {
            this.SaveDictionaryGameData("DecorationsIndexes", value);
        }

        public void SavePlayerDecorationIndexesData()
        {
            SavePlayerDecorationIndexesData(this.playerDecorationData.DecorationsIndexes);
        }
        
        /// <summary>
        /// Converted to a HashSet before saving, so duplicate decoration ids in the collection are
        /// stored once and their order is not kept.
        /// </summary>
        public void SavePlayerPurchasedDecorationData(ObscuredStringReactiveCollection value)
        {
            this.SaveHashSetGameData("PurchasedDecorations", value.ToStringHashSet());
        }

        /// <summary>
        /// Writes all five IAP keys from the live IAP data: buy counts, claimed rewards, schedule
        /// end dates, schedule levels and the IAP type.
        /// </summary>
        public void SavePlayerIAPData()
        {
            SavePlayerBuyIAPCount();
            SavePlayerClaimReward();
            SavePlayerBuyEncounterDate();
            SavePlayerBuyEncounterLevel();
            SavePlayerIAPType();
        }

        /// <summary>
        /// Reads the buy counts, claimed rewards and IAP type from the given PlayerData and writes
        /// them.
        /// </summary>
        public void SavePlayerIAPDataFromObject(PlayerData playerData)
        {
            SavePlayerBuyIAPCount(playerData.playerIAPData.buyIAPCountList);
            SavePlayerClaimReward(playerData.playerIAPData.claimRewardList);
            SavePlayerIAPType(playerData.playerIAPData.playerIAPType.Value);
        }
        
        public void SavePlayerBuyIAPCount(Dictionary<string, int> value)
        {
            this.SaveDictionaryGameData("PlayerIAPBuyCount", value);
        }

        public void SavePlayerBuyIAPCount()
        {
            SavePlayerBuyIAPCount(this.playerIAPData.buyIAPCountList);
        }
        
        public void SavePlayerClaimReward()
        {
            SavePlayerClaimReward(this.playerIAPData.claimRewardList);
        }

        /// <summary>
        /// Saved as a list, so the order and any duplicates of the claimed reward ids are kept,
        /// unlike the hash-set keys.
        /// </summary>
        public void SavePlayerClaimReward(ObscuredStringReactiveCollection value)
        {
            this.SaveListGameData("PlayerClaimReward", value.ToStringList());
        }

        public void SavePlayerBuyEncounterDate(Dictionary<string, string> value)
        {
            this.SaveDictionaryGameData("PlayerIAPScheduleDateEncounter", value);
        }

        public void SavePlayerBuyEncounterDate()
        {
            SavePlayerBuyEncounterDate(this.playerIAPData.iapScheduleEndDate);
        }

        public void SavePlayerBuyEncounterLevel(Dictionary<string, int> value)
        {
            this.SaveDictionaryGameData("PlayerIAPScheduleLevelEncounter", value);
        }

        public void SavePlayerBuyEncounterLevel()
        {
            SavePlayerBuyEncounterLevel(this.playerIAPData.iapLastLevelMet);
        }

        public void SavePlayerIAPType()
        {
            SavePlayerIAPType(this.playerIAPData.playerIAPType.Value);
        }

        public void SavePlayerIAPType(ObscuredString value)
        {
            this.SaveGameData<string>("PlayerIAPType", value);
        }

        /// <summary>
        /// Returns true unless the stored day equals currentDay. For example, stored 5 gives false
        /// for day 5 and true for day 6. When the key is absent, LoadGameData first stores -1, so
        /// the call also creates the key and returns true for any day other than -1.
        /// </summary>
        public bool Announcement_ShouldShownToday(string announcementID, int currentDay)
        {
            return (this.LoadGameData<int>(PREFIX_PLAYER_ANNOUNCEMENT_ENCOUNTER_DAY_COUNT + announcementID, -1) != currentDay);
        }

        /// <summary>
        /// Thin alias: it only forwards to SaveAnnouncementDontShow with the same arguments.
        /// </summary>
        public void Announcement_SaveDontShowDay(string announcementID, int dayCount)
        {
            SaveAnnouncementDontShow(announcementID, dayCount);
        }
        
        /// <summary>
        /// Storing today's day count makes Announcement_ShouldShownToday return false for the rest
        /// of that day and true again once the caller passes a different day.
        /// </summary>
        public void SaveAnnouncementDontShow(string announcementID, int dayCount)
        {
            this.SaveGameData(PREFIX_PLAYER_ANNOUNCEMENT_ENCOUNTER_DAY_COUNT + announcementID, dayCount);
        }

        /// <summary>
        /// Writes the active quest list, the finished quest set, the previous quest id and the last
        /// day the quest was shown.
        /// </summary>
        public void SavePlayerQuestData()
        {
            SaveActiveQuestData();
            SaveFinishedQuestData();
            SavePreviousQuestIdData();
            SaveLastQuestDayShown();
        }
        
        public void SavePlayerQuestDataFromObject(PlayerData playerData) 
        {
            SaveActiveQuestData(playerData.playerQuestData.activeQuest);
            SaveFinishedQuestData(playerData.playerQuestData.finishedQuest);
            SavePreviousQuestIdData(playerData.playerQuestData.previousQuestId.Value);
            SaveLastQuestDayShown(playerData.playerQuestData.lastDayQuestShown.Value);
        }
        
        public void SaveActiveQuestData()
        {
            SaveActiveQuestData(this.playerQuestData.activeQuest);
        }
        
        /// <summary>
        /// Active quests keep their order as a list, while finished quests below are stored as a
        /// set.
        /// </summary>
        public void SaveActiveQuestData(ObscuredStringReactiveCollection value)
        {
            this.SaveListGameData("PlayerGameQuestActive", value.ToStringList());
        }
        
        public void SaveFinishedQuestData()
        {
            SaveFinishedQuestData(this.playerQuestData.finishedQuest);
        }
        
        public void SaveFinishedQuestData(ObscuredStringReactiveCollection value)
        {
            this.SaveHashSetGameData("PlayerGameQuestFinished", value.ToStringHashSet());
        }
        
        public void SavePreviousQuestIdData()
        {
            SavePreviousQuestIdData(this.playerQuestData.previousQuestId.Value);
        }
        
        public void SavePreviousQuestIdData(ObscuredString value)
        {
            this.SaveGameData<string>("PlayerGameQuestPreviousQuest", value);
        }
        
        public void SaveLastQuestDayShown()
        {
            SaveLastQuestDayShown(this.playerQuestData.lastDayQuestShown.Value);
        }

        /// <summary>
        /// LoadLocalPlayerData defaults this to -1 when the key is missing, which no real day count
        /// matches.
        /// </summary>
        public void SaveLastQuestDayShown(ObscuredInt value)
        {
            this.SaveGameData<int>("PlayerGameQuestLastDayQuestShown", value);
        }

        /// <summary>
        /// Writes the stored copies of the meta values without updating them first; use
        /// RefreshAndSavePlayerMetaData when the timestamp and version should be current.
        /// </summary>
        public void SavePlayerSaveMetaData()
        {
            SaveLastUpdateTimeData();
            SaveAppVersionData();
            SaveEverRateUsData();
        }
        
        /// <summary>
        /// The refresh must happen before the save, otherwise the previous update time and version
        /// would be written again.
        /// </summary>
        public void RefreshAndSavePlayerMetaData()
        {
           this.playerSaveMetaDataMutator.RefreshMetaData();
           SavePlayerSaveMetaData();
        }

        public void SavePlayerSaveMetaDataFromObject(PlayerData playerData) 
        {
            SaveLastUpdateTimeData(playerData.playerSaveMetaData.lastUpdateTime.Value);
            SaveAppVersionData(playerData.playerSaveMetaData.appVersion.Value);
            SaveEverRateUsData(playerData.playerSaveMetaData.everRateus.Value);
        }
        
        public void SaveLastUpdateTimeData()
        {
            SaveLastUpdateTimeData(this.playerSaveMetaData.lastUpdateTime.Value);
        }
        
        public void SaveLastUpdateTimeData(ObscuredString value)
        {
            this.SaveGameData<string>("DataLastUpdateTime", value);
        }
        
        public void SaveAppVersionData()
        {
            SaveAppVersionData(this.playerSaveMetaData.appVersion.Value);
        }
        
        public void SaveAppVersionData(ObscuredString value)
        {
            this.SaveGameData<string>("AppVersion", value);
        }
        
        public void SaveEverRateUsData()
        {
            SaveEverRateUsData(this.playerSaveMetaData.everRateus.Value);
        }
        
        public void SaveEverRateUsData(ObscuredBool value)
        {
            this.SaveGameData<bool>("EverRateUs", value);
        }

        /// <summary>
        /// The list replaces any previously saved one under the same key.
        /// </summary>
        public void SaveLocalNotificationData(List<int> value)
        {
            this.SaveListGameData("LocalNotification", value);
        }
        
        /// <summary>
        /// Saving an empty list keeps the key present, so a later load returns an empty list rather
        /// than creating one.
        /// </summary>
        public void ClearLocalNotificationData()
        {
            this.SaveListGameData("LocalNotification", new List<int>());
        }
        
        /// <summary>
        /// When the key has never been written, an empty list is stored first and then returned.
        /// </summary>
        public List<int> LoadLocalNotificationData()
        {
            return this.LoadListGameData<int>("LocalNotification");
        }

        /// <summary>
        /// Covers the nine state values through their own methods, then writes the win streak and
        /// gown fields inline under their keys.
        /// </summary>
        public void SavePlayerStateData()
        {
            SavePlayerLevelData();
            SavePlayerCoinData();
            SavePlayerLifeData();
            SavePlayerLastLifeAddedData();
            SavePlayerStarData();
            SavePlayerAreaProgressData();
            SaveEverPlayOnData();
            SaveValidWatchAdsLifeTime();
            SaveCurrentLanguage();
            // These inline keys must match the keys read in LoadLocalPlayerData; the two methods
            // list them separately.
            this.SaveGameData<int>("PlayerWinStreakCount", this.playerStateData.playerWinStreakCount.Value);
            this.SaveGameData<int>("PlayerWinStreakResetableCount", this.playerStateData.playerWinStreakResetableCount.Value);
            this.SaveGameData<string>("PlayerWinStreakLastEventId", this.playerStateData.playerWinStreakLastEventId.Value);
            this.SaveGameData<int>("PlayerGownWinLevelCount", this.playerStateData.playerGownWinLevelCount.Value);
            this.SaveGameData<string>("PlayerGownWinLevelLastEventId", this.playerStateData.playerGownWinLevelLastEventId.Value);
        }

        /// <summary>
        /// Mirrors SavePlayerStateData key for key, reading every value from the given PlayerData.
        /// </summary>
        public void SavePlayerStateDataFromObject(PlayerData playerData)
        {
            SavePlayerLevelData(playerData.playerStateData.level.Value);
            SavePlayerCoinData(playerData.playerStateData.coin.Value);
            SavePlayerLifeData(playerData.playerStateData.life.Value);
            SavePlayerLastLifeAddedData(playerData.playerStateData.lifeLastChanged.Value);
            SavePlayerStarData(playerData.playerStateData.star.Value);
            SavePlayerAreaProgressData(playerData.playerStateData.currentAreaProgress.Value);
            SaveEverPlayOnData(playerData.playerStateData.playerEverPlayOn.Value);
            SaveValidWatchAdsLifeTime(playerData.playerStateData.validWatchAdsLifeTime.Value);
            SaveCurrentLanguage(playerData.playerStateData.currentLanguage.Value);
            this.SaveGameData<int>("PlayerWinStreakCount", playerData.playerStateData.playerWinStreakCount.Value);
            this.SaveGameData<int>("PlayerWinStreakResetableCount", playerData.playerStateData.playerWinStreakResetableCount.Value);
            this.SaveGameData<string>("PlayerWinStreakLastEventId", playerData.playerStateData.playerWinStreakLastEventId.Value);
            this.SaveGameData<int>("PlayerGownWinLevelCount", playerData.playerStateData.playerGownWinLevelCount.Value);
            this.SaveGameData<string>("PlayerGownWinLevelLastEventId", playerData.playerStateData.playerGownWinLevelLastEventId.Value);
        }
        
        public void SavePlayerLevelData()
        {
            SavePlayerLevelData(this.playerStateData.level.Value);
        }

        public void SavePlayerLevelData(ObscuredInt value)
        {
            this.SaveGameData<int>("GameLevel", value);
        }
        
        public void SavePlayerLifeData()
        {
            SavePlayerLifeData(this.playerStateData.life.Value);
        }

        /// <summary>
        /// The key ends in 2 and the load uses the same name; the suffix is part of the key and
        /// must stay identical on both sides.
        /// </summary>
        public void SavePlayerLifeData(ObscuredInt value)
        {
            this.SaveGameData<int>("PlayerGameLife2", value);
        }
        
        public void SavePlayerLastLifeAddedData()
        {
            SavePlayerLastLifeAddedData(this.playerStateData.lifeLastChanged.Value);
        }

        /// <summary>
        /// Stored as a double timestamp; LoadLocalPlayerData defaults it to the current Unix
        /// timestamp from LifeSystem when the key is missing.
        /// </summary>
        public void SavePlayerLastLifeAddedData(ObscuredDouble value)
        {
            this.SaveGameData<double>("PlayerGameLifeLastAdded2", value);
        }

        public void SavePlayerCoinData()
        {
            SavePlayerCoinData(this.playerStateData.coin.Value);
        }

        /// <summary>
        /// On first load the coin default comes from the game config's initial coin value, cast to
        /// int.
        /// </summary>
        public void SavePlayerCoinData(ObscuredInt value)
        {
            this.SaveGameData<int>("PlayerGameCoin", value);
        }
        
        public void SavePlayerStarData()
        {
            SavePlayerStarData(this.playerStateData.star.Value);
        }

        public void SavePlayerStarData(ObscuredInt value)
        {
            this.SaveGameData<int>("PlayerGameStar", value);
        }
        
        public void SavePlayerAreaProgressData()
        {
            SavePlayerAreaProgressData(this.playerStateData.currentAreaProgress.Value);
        }
        
        /// <summary>
        /// Default on first load is 0.
        /// </summary>
        public void SavePlayerAreaProgressData(ObscuredInt value)
        {
            this.SaveGameData<int>("AreaProgressIndex", value);
        }
        
        public void SaveEverPlayOnData()
        {
            SaveEverPlayOnData(this.playerStateData.playerEverPlayOn.Value);
        }

        public void SaveEverPlayOnData(ObscuredBool value)
        {
            this.SaveGameData<bool>("PlayerGameEverPlayOn", value);
        }
        
        public void SaveValidWatchAdsLifeTime()
        {
            SaveValidWatchAdsLifeTime(this.playerStateData.validWatchAdsLifeTime.Value);
        }

        /// <summary>
        /// Kept as a string; its contents are not interpreted here.
        /// </summary>
        public void SaveValidWatchAdsLifeTime(ObscuredString value)
        {
            this.SaveGameData<string>("PlayerValidWatchAdsLifeTime", value);
        }

        public void SaveCurrentLanguage()
        {
            SaveCurrentLanguage(this.playerStateData.currentLanguage.Value);
        }

        /// <summary>
        /// An empty string is the default when nothing has been saved yet.
        /// </summary>
        public void SaveCurrentLanguage(ObscuredString value)
        {
            this.SaveGameData<string>("PlayerCurrentLanguage", value);
        }

        public void SavePlayerTutorialData()
        {
            SaveEnvironmentTutorialData();
        }

        public void SavePlayerTutorialDataFromObject(PlayerData playerData)
        {
            SaveEnvironmentTutorialData(playerData.playerTutorialData.tutorialDoneKeys);
        }
        
        public void SaveEnvironmentTutorialData()
        {
            SaveEnvironmentTutorialData(this.playerTutorialData.tutorialDoneKeys);
        }

        /// <summary>
        /// Tutorial completion keys are stored as an ordered list under TutorialsDone.
        /// </summary>
        public void SaveEnvironmentTutorialData(ObscuredStringReactiveCollection value)
        {
            this.SaveListGameData("TutorialsDone", value.ToStringList());
        }

        /// <summary>
        /// Reads TutorClear plus the sequence name; an absent key is first stored as false and then
        /// returned as false.
        /// </summary>
        public bool IsTutorialClear(string tutorialSequenceName)
        {
            return this.LoadGameData("TutorClear" + tutorialSequenceName, false);
        }

        /// <summary>
        /// Marks the sequence done by storing true under its TutorClear key.
        /// </summary>
        public void ClearTutorial(string tutorialSequenceName)
        {
            SaveTutorialClear(tutorialSequenceName, true);
        }

        public void SaveTutorialClear(string tutorialSequenceName, bool done)
        {
            this.SaveGameData("TutorClear" + tutorialSequenceName, done);
        }

        /// <summary>
        /// Uses the same TutorClear prefix as IsTutorialClear, so an id equal to a sequence name
        /// reads and writes the same stored flag.
        /// </summary>
        public bool Tutorial_IsTutorialFinishTriggered(string tutorialId)
        {
            return this.LoadGameData("TutorClear" + tutorialId, false);
        }

        /// <summary>
        /// Any bool can be written, so passing false resets the flag that ClearTutorial sets.
        /// </summary>
        public void Tutorial_SetTutorialFinishTriggered(string tutorialId, bool value)
        {
            this.SaveGameData("TutorClear" + tutorialId, value);
        }
        
        #endregion Save Data Functions
        
        #region ES2
        
        /// <summary>
        /// Order matters: the settings must exist before LoadLocalPlayerData reads keys, and the
        /// JSON settings are built only here or in a lazy helper call.
        /// </summary>
        public void Initialize()
        {
            InitSaveSetting();
            LoadLocalPlayerData();
        }

        #region ES2 Helper Methods
        
        /// <summary>
        /// Every ES2 read and write uses these settings, so encryption settings and file location
        /// must stay unchanged or earlier saves will not be found or decoded.
        /// </summary>
        private void InitSaveSetting()
        {
            saveSetting = new ES2Settings();
            saveSetting.encrypt = true;
            saveSetting.encryptionType = ES2Settings.EncryptionType.Obfuscate;
            saveSetting.saveLocation = ES2Settings.SaveLocation.File;

            // Both JSON settings register ObscuredValueConverter, so the obscured fields of
            // PlayerData are handled by that converter on export and import.
            jsonSerializerSetting = new JsonSerializerSettings 
            { 
                TypeNameHandling = TypeNameHandling.Auto 
            };
            jsonSerializerSetting.Converters.Add(new ObscuredValueConverter());

            jsonDeserializerSetting = new JsonSerializerSettings 
            { 
                TypeNameHandling = TypeNameHandling.None 
            };
            jsonDeserializerSetting.Converters.Add(new ObscuredValueConverter());
        }
        
        /// <summary>
        /// The null check lets the helpers work even if Initialize has not run yet; the same guard
        /// repeats in each helper below.
        /// </summary>
        private void SaveGameData<T>(string key, T obj)
        {
            if (saveSetting == null)
            {
                InitSaveSetting();
            }
            ES2.Save(obj, key, saveSetting);
        }

        /// <summary>
        /// Separate helper for lists so ES2 receives a List&lt;T&gt; rather than a single generic
        /// object.
        /// </summary>
        private void SaveListGameData<T>(string key, List<T> obj)
		{
			if (saveSetting == null)
			{
				InitSaveSetting();
			}
			ES2.Save(obj, key, saveSetting);
		}

        private void SaveHashSetGameData<T>(string key, HashSet<T> obj)
        {
            if (saveSetting == null)
            {
                InitSaveSetting();
            }
            ES2.Save(obj, key, saveSetting);
        }

        private void SaveDictionaryGameData<T, U>(string key, Dictionary<T, U> obj)
        {
            if (saveSetting == null)
            {
                InitSaveSetting();
            }
            ES2.Save(obj, key, saveSetting);
        }

        /// <summary>
        /// Has no existence check, so callers must make sure the key exists; the overload with a
        /// default does that.
        /// </summary>
        private T LoadGameData<T>(string key)
        {
            if (saveSetting == null)
            {
                InitSaveSetting();
            }
            return ES2.Load<T>(key, saveSetting);
        }

        /// <summary>
        /// On a missing key the default is saved and then read back, so first-run defaults become
        /// persistent. For example, GameLevel absent writes 1, returns 1, and later loads find the
        /// key.
        /// </summary>
        private T LoadGameData<T>(string key, T defaultValue)
        {
            if (saveSetting == null)
            {
                InitSaveSetting();
            }
            if (!ES2.Exists(key, saveSetting))
            {
                SaveGameData(key, defaultValue);
            }
            return LoadGameData<T>(key);
        }

        /// <summary>
        /// A missing key is filled with an empty list before loading, so callers always receive a
        /// list rather than a failed load.
        /// </summary>
        private List<T> LoadListGameData<T>(string key)
        {
            if (saveSetting == null)
            {
                InitSaveSetting();
            }
            if (!ES2.Exists(key, saveSetting))
            {
                ES2.Save(new List<T>(), key, saveSetting);
            }
            return ES2.LoadList<T>(key, saveSetting);
        }

        /// <summary>
        /// Same pattern as the list loader, but stores and returns an empty HashSet.
        /// </summary>
        private HashSet<T> LoadHashSetGameData<T>(string key)
        {
            if (saveSetting == null)
            {
                InitSaveSetting();
            }
            if (!ES2.Exists(key, saveSetting))
            {
                ES2.Save(new HashSet<T>(), key, saveSetting);
            }
            return ES2.LoadHashSet<T>(key, saveSetting);
        }

        /// <summary>
        /// Same pattern for dictionaries; an absent key yields an empty dictionary that is also
        /// written to file.
        /// </summary>
        private Dictionary<T, U> LoadDictionaryGameData<T, U>(string key)
        {
            if (saveSetting == null)
            {
                InitSaveSetting();
            }
            if (!ES2.Exists(key, saveSetting))
            {
                ES2.Save(new Dictionary<T, U>(), key, saveSetting);
            }
            return ES2.LoadDictionary<T, U>(key, saveSetting);
        }

        /// <summary>
        /// Checks only whether the key exists and writes nothing, unlike the loaders above.
        /// </summary>
        public bool KeyExists(string key)
        {
            return ES2.Exists(key, saveSetting);
        }
        
        #endregion ES2 Helper Methods
        
        #endregion ES2
        
        #region Throw Away These

        /// <summary>
        /// Saves every category from the live data objects, writes the periodic challenge list
        /// directly, and saves the meta data last after a refresh so its update time follows the
        /// other writes.
        /// </summary>
        public void SavePlayerData()
        {
            SavePlayerStateData();
            SavePlayerBoosterData();
            SavePlayerQuestData();
            SavePlayerDecorationData();
            SavePlayerTutorialData();
            SavePlayerAudioData();
            SavePlayerAnalyticsData();
            SavePlayerIAPData();
            this.SaveListGameData(PlayerPeriodicChallengeData.PERIODIC_CHALLENGE_KEY, this.playerPeriodicChallengeDataContainer.playerPeriodicChallengeDataList);
            RefreshAndSavePlayerMetaData();
        }
        
        /// <summary>
        /// After writing the given PlayerData to file it reloads everything, so the in-memory data
        /// objects take on the imported values through their mutators.
        /// </summary>
        public void SavePlayerDataFromObject(PlayerData playerData) 
        {
            SavePlayerStateDataFromObject(playerData);
            SavePlayerBoosterDataFromObject(playerData);
            SavePlayerQuestDataFromObject(playerData);
            SavePlayerDecorationDataFromObject(playerData);
            SavePlayerTutorialDataFromObject(playerData);
            SavePlayerAudioDataFromObject(playerData);
            SavePlayerAnalyticsDataFromObject(playerData);
            SavePlayerIAPDataFromObject(playerData);
            SavePlayerSaveMetaDataFromObject(playerData);

            LoadLocalPlayerData();
        }
        
        /// <summary>
        /// Every read uses a loader that creates a default entry when missing, so a fresh install
        /// ends this call with each key present.
        /// </summary>
        public void LoadLocalPlayerData()
        {
            // PlayerRelated: Value Type
            this.playerStateDataMutator.SetLevel(this.LoadGameData("GameLevel", 1));
            // Coin and life defaults come from the game config, so on first run the player starts
            // with the configured initial coins and full lives.
            this.playerStateDataMutator.SetCoin(this.LoadGameData("PlayerGameCoin", (int)this.gameConfigGetter.GameConfig_Misc_GetInitialCoin().Value));
            this.playerStateDataMutator.SetLife(this.LoadGameData("PlayerGameLife2", (int)this.gameConfigGetter.GameConfig_Misc_GetLifeMaximum().Value));
            // The default is the current time, so on first run the life timer starts from the
            // moment of loading.
            this.playerStateDataMutator.SetLifeLastChanged(this.LoadGameData<double>("PlayerGameLifeLastAdded2", LifeSystem.GetUnixTimestampNow()));
            this.playerStateDataMutator.SetStar(this.LoadGameData("PlayerGameStar", 0));
            this.playerStateDataMutator.SetAreaProgress(this.LoadGameData("AreaProgressIndex", 0));
            this.playerStateDataMutator.SetEverPlayOn(this.LoadGameData("PlayerGameEverPlayOn", false));
            this.playerStateDataMutator.SetValidWatchAdsLifeTime(this.LoadGameData("PlayerValidWatchAdsLifeTime", string.Empty));
            this.playerStateDataMutator.SetCurrentLanguage(this.LoadGameData("PlayerCurrentLanguage", string.Empty));
            this.playerStateDataMutator.SetWinStreakCount(this.LoadGameData("PlayerWinStreakCount", 0));
            this.playerStateDataMutator.SetWinStreakResetableCount(this.LoadGameData("PlayerWinStreakResetableCount", 0));
            this.playerStateDataMutator.SetWinStreakLastEventId(this.LoadGameData("PlayerWinStreakLastEventId", string.Empty));
            // The count is reset and the loaded value added to it, which leaves it equal to the
            // stored value.
            this.playerStateDataMutator.ResetPlayerGownWinLevelCount();
            this.playerStateDataMutator.AddPlayerGownWinLevelCount(this.LoadGameData("PlayerGownWinLevelCount", 0));
            this.playerStateDataMutator.SetPlayerGownWinLevelLastEventId(this.LoadGameData("PlayerGownWinLevelLastEventId", string.Empty));

            // PlayerBoosterRelated: Value & Reference Type
            this.playerBoosterDataMutator.SetShovel(this.LoadGameData("PlayerGameShovel", 0));
            // Unlock flags are set before amounts for each booster, through the booster type enum
            // instead of the numbered keys.
            this.playerBoosterDataMutator.SetShovelUnlocked(this.LoadGameData("PlayerGameShovelUnlock", false));
            this.playerBoosterDataMutator.SetBoosterUnlock(BoosterType.STRIPE_AREA, this.LoadGameData("PlayerGameBoosterUnlock0", false));
            this.playerBoosterDataMutator.SetBoosterUnlock(BoosterType.RAINBOW, this.LoadGameData("PlayerGameBoosterUnlock1", false));
            this.playerBoosterDataMutator.SetBoosterUnlock(BoosterType.DOUBLE_FLYING, this.LoadGameData("PlayerGameBoosterUnlock2", false));
            this.playerBoosterDataMutator.SetBoosterAmount(BoosterType.STRIPE_AREA, this.LoadGameData("PlayerGameBooster0", 0));
            this.playerBoosterDataMutator.SetBoosterAmount(BoosterType.RAINBOW, this.LoadGameData("PlayerGameBooster1", 0));
            this.playerBoosterDataMutator.SetBoosterAmount(BoosterType.DOUBLE_FLYING, this.LoadGameData("PlayerGameBooster2", 0));
            
            // PlayerQuestRelated: Reference Type
            this.playerQuestDataMutator.SetActiveQuest(this.LoadListGameData<string>("PlayerGameQuestActive"));
            // The finished quest set and the active quest list use different collection loaders,
            // matching how each was saved.
            this.playerQuestDataMutator.SetFinishedQuest(this.LoadHashSetGameData<string>("PlayerGameQuestFinished"));
            this.playerQuestDataMutator.SetPreviousQuestId(this.LoadGameData("PlayerGameQuestPreviousQuest", string.Empty));
            // -1 is the default when no quest day has been recorded yet.
            this.playerQuestDataMutator.SetLastDayQuestShown(this.LoadGameData("PlayerGameQuestLastDayQuestShown", -1));
            
            // DecorationRelated: Value & Reference Type
            this.playerDecorationDataMutator.SetPlayerPurchasedDecoration(this.LoadHashSetGameData<string>("PurchasedDecorations"));
            // Decoration indexes are loaded as a string-to-int dictionary, empty on first run.
            this.playerDecorationDataMutator.SetPlayerDecorationIndexes(this.LoadDictionaryGameData<string, int>("DecorationsIndexes"));

            // TutorialRelated: Reference Type
            this.playerTutorialDataMutator.SetTutorialEnvironmentData(this.LoadListGameData<string>("TutorialsDone"));

            // AudioRelated: Value Type
            this.playerAudioSettingDataMutator.SetMusicOn(this.LoadGameData("Music", true));
            // Both audio toggles default to true.
            this.playerAudioSettingDataMutator.SetSFXOn(this.LoadGameData("SFX", true));
            
            // AnalyticsRelated: Value Type
            this.playerAnalyticsDataMutator.SetSessionCount(this.LoadGameData("sessionCount", 0));
            this.playerAnalyticsDataMutator.SetLastLevelPlayedName(this.LoadGameData("lastLevelNamePlayed", string.Empty));
            this.playerAnalyticsDataMutator.SetQuestFinishCount(this.LoadGameData("questFinishCount", 0));
            this.playerAnalyticsDataMutator.SetPlayId(this.LoadGameData("playID", 0));
            // All analytics counters start at 0 and the date strings start empty.
            this.playerAnalyticsDataMutator.SetIAPCount(this.LoadGameData("IAPCount", 0));
            this.playerAnalyticsDataMutator.SetFirstPlayDate(this.LoadGameData("FirstPlayDate", string.Empty));
            this.playerAnalyticsDataMutator.SetLastPlayDate(this.LoadGameData("LastPlayDate", string.Empty));
            
            // IAPRelated: Value & Reference Type
            this.playerIAPDataMutator.SetPlayerBuyIAPCountList(this.LoadDictionaryGameData<string, int>("PlayerIAPBuyCount"));
            // Claimed rewards load as a list; the two schedule dictionaries below map ids to a
            // level number and to an end date string.
            this.playerIAPDataMutator.SetPlayerRewardClaim(this.LoadListGameData<string>("PlayerClaimReward"));
            this.playerIAPDataMutator.SetPlayerBuyIAPLevelMetList(this.LoadDictionaryGameData<string, int>("PlayerIAPScheduleLevelEncounter"));
            this.playerIAPDataMutator.SetPlayerBuyIAPEndDateList(this.LoadDictionaryGameData<string, string>("PlayerIAPScheduleDateEncounter"));
            this.playerIAPDataMutator.SetPlayerIAPType(this.LoadGameData("PlayerIAPType", string.Empty));
            // The periodic challenge list uses the key constant defined on
            // PlayerPeriodicChallengeData, the same key SavePlayerData writes.
            this.playerPeriodicChallengeDataMutator.SetFromData(this.LoadListGameData<PlayerPeriodicChallengeData>(PlayerPeriodicChallengeData.PERIODIC_CHALLENGE_KEY));
            
            // SaveMetaRelated: Value Type
            this.playerSaveMetaDataMutator.SetLastUpdateTime(this.LoadGameData("DataLastUpdateTime", DateTimeOffset.UtcNow.ToString("yyyy-MM-dd HH:mm:ss \"GMT\"zzz")));
            // The first-run defaults are the current UTC time and the running app version; the
            // time format gives a date and time followed by the literal GMT and the offset, which
            // is +00:00 for UtcNow.
            this.playerSaveMetaDataMutator.SetAppVersion(this.LoadGameData("AppVersion", Application.version));
            // EverRateUs starts false.
            this.playerSaveMetaDataMutator.SetEverRateUs(this.LoadGameData("EverRateUs", false));
        }
        
        /// <summary>
        /// Puts the injected data objects into a new PlayerData; the periodic challenge container
        /// is not part of it.
        /// </summary>
        public PlayerData LoadLocalPlayerDataObject()
        {
            PlayerData playerData = new PlayerData();
            playerData.playerStateData = playerStateData;
            playerData.playerBoosterData = playerBoosterData;
            playerData.playerQuestData = playerQuestData;
            playerData.playerDecorationData = playerDecorationData;
            playerData.playerTutorialData = playerTutorialData;
            playerData.playerAudioSettingData = playerAudioSettingData;
            playerData.playerAnalyticsData = playerAnalyticsData;
            playerData.playerIAPData = playerIAPData;
            playerData.playerSaveMetaData = playerSaveMetaData;
            return playerData;
        }

        public string LoadLocalPlayerDataJSON()
        {
            PlayerData playerData = LoadLocalPlayerDataObject();
            // Needs jsonSerializerSetting, which exists only after InitSaveSetting, so Initialize
            // should have run before export.
            string jsonContent = JsonConvert.SerializeObject(playerData, jsonSerializerSetting);
            return jsonContent;
        }

        public PlayerData LoadPlayerDataFromJSON(string jsonContent)
        {
            // Only deserializes the text; nothing is saved or applied until the result is passed
            // to SavePlayerDataFromObject.
            PlayerData playerData = JsonConvert.DeserializeObject<PlayerData>(jsonContent, jsonDeserializerSetting);
            return playerData;
        }

        /// <summary>
        /// Nothing to release; the method exists to satisfy IDisposable.
        /// </summary>
        public void Dispose()
        {
        }
        
        #endregion Throw Away These
    }
}
#pragma warning restore 0108
