/*
 * Builds and sends the game's analytics events. Each public Trigger_ method first raises any
 * counter it reports, then calls CreateAnalyticsEvent for a dictionary of common fields: clock
 * values, session and play counters, and currencies. It then adds event-specific keys read from
 * injected bookkeeping objects and passes the result to SendCustomEvent. SendCustomEvent hands the
 * payload to the injected module and then fires a signal carrying the event name. Values are read
 * at call time, so callers must fill the relevant bookkeeping fields before triggering.
 * GetBombComboID is a standalone helper that builds a combo string from two explosive types.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// All dependencies arrive through Zenject field injection and there is no constructor logic,
    /// so the fields are null until injection has run and no Trigger_ method works before that.
    /// </summary>
    public class AnalyticsService
    {
        /// <summary>
        /// Receives every finished payload; within this class it is called only from
        /// SendCustomEvent.
        /// </summary>
        [Inject]
        private IAnalyticsModule module;
        
        /// <summary>
        /// Supplies only the analyticsVersion field of the common payload.
        /// </summary>
        [Inject]
        private GameConfigGetter gameConfigGetter;

        /// <summary>
        /// Fired with just the event name after each send, so listeners learn which event went out
        /// but not its parameters.
        /// </summary>
        [Inject]
        private GlobalSignal.AnalyticsEventFireSignal analyticsEventFireSignal;

        //player related analytics data
        [Inject] private PlayerDataManager           playerDataManager;
        /// <summary>
        /// Source of the currCoin, currDust and currLives fields added to every event.
        /// </summary>
        [Inject] private PlayerStateData             playerStateData;
        [Inject] private PlayerBoosterData           playerBoosterData;
        /// <summary>
        /// Read-only view of the session, play, IAP and quest counters copied into every event,
        /// plus the last played level name used by the quest and IAP events.
        /// </summary>
        [Inject] private PlayerAnalyticsData         playerAnalyticsData;
        /// <summary>
        /// Writer for those counters; the session, play, IAP and quest triggers increment through
        /// it before the payload reads the counters back.
        /// </summary>
        [Inject] private PlayerAnalyticsDataMutator  playerAnalyticsDataMutator;
        /// <summary>
        /// Used only by Trigger_InAppPurchase, to compute the remaining time of the current IAP
        /// schedule.
        /// </summary>
        [Inject] private PlayerIAPDataMutator        playerIAPDataMutator;
        
        //analytics message book keeping data
        [Inject] private BookKeepingPlayerData          bookKeepingPlayerData;
        [Inject] private BookKeepingDecorationData      bookKeepingDecorationData;
        [Inject] private BookKeepingQuestData           bookKeepingQuestData;
        /// <summary>
        /// Holds per-level match-three values read by the start, end, bomb, shovel and
        /// booster-advice events, so it must describe the current level before they fire.
        /// </summary>
        [Inject] private BookKeepingMatchThreeAnalyticsData bookKeepingMatchThreeAnalyticsData;
        [Inject] private BookKeepingTutorialData        bookKeepingTutorialData;
        [Inject] private BookKeepingIAPData             bookKeepingIAPData;
        [Inject] private BookKeepingAdsData             bookKeepingAdsData;
        /// <summary>
        /// Owns eventCount, which CreateAnalyticsEvent increments once per event, and computes the
        /// day count from the event time.
        /// </summary>
        [Inject] private BookKeepingAnalyticsData       bookKeepingAnalyticsData;
        [Inject] private BookKeepingMiscData            bookKeepingMiscData;
        /// <summary>
        /// Provides the current IAP offer and announcement holders read by the IAP and announcement
        /// events.
        /// </summary>
        [Inject] private BookKeepingLoadData            bookKeepingLoadData;
        [Inject] private BookKeepingRewardData          bookKeepingRewardData;
        
        #region Analytics event function
        public void Trigger_UserIdentifier()
        {
            // The session count is raised before the payload is built, so this event's
            // sessionCount already includes the new session; each call counts one more session.
            playerAnalyticsDataMutator.AddSessionCount(1);
            
            Dictionary<string, object> content = CreateAnalyticsEvent();
            
            SendCustomEvent("userIdentifier", content);
        }
        
        public void Trigger_StartPlay() {
             // The play id is incremented first, so startPlay and every later event carry the new
             // playID; endPlay does not increment it and therefore shares the id of its startPlay.
             playerAnalyticsDataMutator.AddPlayId(1);
                   
            Dictionary<string,object> content = CreateAnalyticsEvent();
            // Level name and active booster counts come from match-three bookkeeping and must be
            // set before this call; the shovel count comes from the player's booster inventory
            // instead.
            content.Add("levelID", bookKeepingMatchThreeAnalyticsData.currentLevelName);
            content.Add("shovel", (int)playerBoosterData.shovel.Value);
            content.Add("musicianWizard", bookKeepingMatchThreeAnalyticsData.activeMusicianWizardBoosterCount);
            content.Add("clown", bookKeepingMatchThreeAnalyticsData.activeClownBoosterCount);
            content.Add("doubleArcher", bookKeepingMatchThreeAnalyticsData.activeDoubleArcherBoosterCount);
                   
            SendCustomEvent("startPlay", content);
        }
        
        public void Trigger_EndPlay()
        {
            // Reports the outcome of the current level from match-three bookkeeping plus the
            // shovel inventory; enum values such as the end result and play mode are sent by name
            // via ToString.
            Dictionary<string,object> content = CreateAnalyticsEvent();
            content.Add("levelID", bookKeepingMatchThreeAnalyticsData.currentLevelName);
            content.Add("limitUsed", bookKeepingMatchThreeAnalyticsData.numberOfLimitUsed);
            content.Add("endResult", bookKeepingMatchThreeAnalyticsData.analyticsEndResult.ToString());
            content.Add("durationPlay", bookKeepingMatchThreeAnalyticsData.playDuration);
            content.Add("limitLeft", bookKeepingMatchThreeAnalyticsData.limitLeftWhenPlayerQuit);
            content.Add("playMode", bookKeepingMatchThreeAnalyticsData.playMode.ToString());
            content.Add("shovel", (int)playerBoosterData.shovel.Value);
            content.Add("coinGet", bookKeepingMatchThreeAnalyticsData.coinGetCount);
            content.Add("addMove", bookKeepingMatchThreeAnalyticsData.buyExtraMoveCount);
            content.Add("rushDuration", bookKeepingMatchThreeAnalyticsData.sugarRushDuration);
            content.Add("reshuffleCountPerPlay", bookKeepingMatchThreeAnalyticsData.reshuffleCount);
            content.Add("goalLeft", bookKeepingMatchThreeAnalyticsData.goalLeftPercentage);
            content.Add("goalRemaining", bookKeepingMatchThreeAnalyticsData.goalRemaining);
            content.Add("noPlayOnDuration", bookKeepingMatchThreeAnalyticsData.noPlayOnDuration);
            
            SendCustomEvent("endPlay", content);
        }

        /// <summary>
        /// Bomb availability and bomb use share the same keys and differ only in event name; bomb
        /// type and source are sent by enum name.
        /// </summary>
        public void Trigger_BombAvailable(AnalyticsConst.BombType bombType, AnalyticsConst.BombSource bombSource)
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            content.Add("levelID", bookKeepingMatchThreeAnalyticsData.currentLevelName);
            content.Add("bombID", bombType.ToString());
            content.Add("source", bombSource.ToString());
            
            SendCustomEvent("bombAvailable", content);
        }

        public void Trigger_BombUsed(AnalyticsConst.BombType bombType, AnalyticsConst.BombSource bombSource)
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            content.Add("levelID", bookKeepingMatchThreeAnalyticsData.currentLevelName);
            content.Add("bombID", bombType.ToString());
            content.Add("source", bombSource.ToString());
            
            SendCustomEvent("bombUsed", content);
        }
        
        /// <summary>
        /// Shovel used and shovel bought carry only the current level on top of the common fields.
        /// </summary>
        public void Trigger_ShovelUsed()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            content.Add("levelID", bookKeepingMatchThreeAnalyticsData.currentLevelName);
                
            SendCustomEvent("shovelUsed", content);
        }
        
        public void Trigger_ShovelBought()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            content.Add("levelID", bookKeepingMatchThreeAnalyticsData.currentLevelName);
                
            SendCustomEvent("shovelBought", content);
        }
        
        public void Trigger_QuestPlay()
        {
            // The quest finish count is raised before the payload is built, so this event's
            // questID counts the quest just finished.
            playerAnalyticsDataMutator.AddQuestFinishCount(1);
            
            Dictionary<string,object> content = CreateAnalyticsEvent();
            content.Add("area", bookKeepingQuestData.finishedQuest.Area);
            content.Add("day", bookKeepingQuestData.finishedQuest.Day);
            content.Add("questNumber", bookKeepingQuestData.finishedQuest.QuestNumber);
            content.Add("questName", bookKeepingQuestData.finishedQuest.QuestName);
            // The decoration index is read from decoration bookkeeping, not from the finished
            // quest, so it reflects the last decoration change recorded there.
            content.Add("decoration", bookKeepingDecorationData.changeDecorationData.pickedDecorationIndex);
            content.Add("starDust", bookKeepingQuestData.finishedQuest.StarDust);
            content.Add("waitingTime", bookKeepingQuestData.finishedQuest.WaitingTime);
            content.Add("step", bookKeepingQuestData.finishedQuest.Step);
            // levelID here comes from the player's last played level, not from the match-three
            // bookkeeping used by the play events, so it has a value outside a level.
            content.Add("levelID", playerAnalyticsData.lastLevelPlayedName.Value.ToString());
            content.Add("coinUsed", bookKeepingQuestData.finishedQuest.CoinUsed);
            SendCustomEvent("questPlay", content);
        }
        
        public void Trigger_CoinUsage()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            // The amount and goal are read from player bookkeeping that the caller fills for each
            // spend; the goal is sent by enum name.
            content.Add("coinUsed", bookKeepingPlayerData.coin_coinSpentCount);
            content.Add("coinFor", bookKeepingPlayerData.coin_usageGoal.ToString());
            
            SendCustomEvent("coinUsage", content);
        }
        
        public void Trigger_CoinGet()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            // Mirrors coinUsage for income: the amount and source come from player bookkeeping.
            content.Add("coinGet", bookKeepingPlayerData.coin_coinGotCount);
            content.Add("coinFrom", bookKeepingPlayerData.coin_source.ToString());
            
            SendCustomEvent("coinGet", content);
        }
        
        public void Trigger_InAppPurchase()
        {
            // The IAP count is raised first, so this event's iapID includes the purchase being
            // reported.
            playerAnalyticsDataMutator.AddIAPCount(1);

            var iapCurrentScheduleData = bookKeepingLoadData.currentIAPOffer.Value;
            
            Dictionary<string,object> content = CreateAnalyticsEvent();
            content.Add("bundleID", bookKeepingIAPData.iap_bundleID);
            content.Add("levelID", playerAnalyticsData.lastLevelPlayedName.Value.ToString());
            content.Add("source", bookKeepingIAPData.iap_source.ToString());
            if (iapCurrentScheduleData != null)
            {
                content.Add("iapScheduleId", iapCurrentScheduleData.ID.ToString());
                // Any IAPScheduleOnlineData instance, a subclass included, is reported as REMOTE;
                // every other schedule type is reported as LOCAL.
                if (iapCurrentScheduleData is IAPScheduleOnlineData)
                {
                    content.Add("dataSource", AnalyticsConst.IAPDataSource.REMOTE.ToString());
                }
                else
                {
                    content.Add("dataSource", AnalyticsConst.IAPDataSource.LOCAL.ToString());
                }
                // Remaining schedule time in whole seconds. Math.Round defaults to banker's
                // rounding, so 90.6 s becomes 91 and 12.5 s becomes 12.
                content.Add("remainingTime", (int)Math.Round(playerIAPDataMutator.IAPLevelSchedule_GetRemainingTimeSpan(iapCurrentScheduleData).TotalSeconds));
            }
            else
            {
                // With no current offer the event still carries all three keys (an empty id, LOCAL
                // and zero), so the payload shape stays the same.
                content.Add("iapScheduleId", string.Empty);
                content.Add("dataSource", AnalyticsConst.IAPDataSource.LOCAL.ToString());
                content.Add("remainingTime", 0);
            }
            SendCustomEvent("inAppPurchase", content);
        }
        
        public void Trigger_UpdateDecoration()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            // Every field comes from the decoration change record; note that its questId is sent
            // under the questName key.
            content.Add("area", bookKeepingDecorationData.changeDecorationData.Area);
            content.Add("day", bookKeepingDecorationData.changeDecorationData.Day);
            content.Add("questNumber", bookKeepingDecorationData.changeDecorationData.QuestNumber);
            content.Add("questName", bookKeepingDecorationData.changeDecorationData.questId);
            content.Add("decoration", bookKeepingDecorationData.changeDecorationData.pickedDecorationIndex);
            content.Add("coinUsed", bookKeepingDecorationData.changeDecorationData.coinUsed);
            
            SendCustomEvent("updateDecoration", content);
        }
        
        public void Trigger_TutorialStart()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            // The start event is sent on every call, while the finish event below is guarded per
            // tutorial id.
            content.Add("tutorialID", bookKeepingTutorialData.tutorial_currentTutorialID);
            
            SendCustomEvent("tutorial_start", content);
        }
        
        public void Trigger_TutorialFinish()
        {
            // tutorial_finish goes out at most once per tutorial id. The flag is checked first and
            // set only after the send, so if sending throws the flag stays unset and a later call
            // tries again.
            if (!playerDataManager.Tutorial_IsTutorialFinishTriggered(bookKeepingTutorialData.tutorial_finishedTutorialID))
            {
                Dictionary<string, object> content = CreateAnalyticsEvent();
                content.Add("tutorialID", bookKeepingTutorialData.tutorial_finishedTutorialID);
                content.Add("result", bookKeepingTutorialData.tutorial_result.ToString());
		            
                SendCustomEvent("tutorial_finish", content);
                playerDataManager.Tutorial_SetTutorialFinishTriggered(bookKeepingTutorialData.tutorial_finishedTutorialID, true);
            }
        }
        
        public void Trigger_IncentAds()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            
            // Only COIN_WIDGET and LIFE_WIDGET add coinGet (the widget's coin amount, or 0 for
            // lives); any other source sends the event without a coinGet key.
            switch (bookKeepingAdsData.incentAds_source)
            {
                case AnalyticsConst.IncentAdsSource.COIN_WIDGET:
                    content.Add("coinGet", bookKeepingAdsData.incentAds_coinGet);
                    break;
                case AnalyticsConst.IncentAdsSource.LIFE_WIDGET:
                    content.Add("coinGet", 0);
                    break;
            }
            content.Add("source", bookKeepingAdsData.incentAds_source.ToString());
            
            SendCustomEvent("incentAds", content);
        }
        
        public void Trigger_RewardDay()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            // Both reward amounts are read from misc bookkeeping, which the caller sets before
            // triggering.
            content.Add("coinGet", bookKeepingMiscData.rewardDay_coinGet);
            content.Add("clown", bookKeepingMiscData.rewardDay_clown);
            
            SendCustomEvent("rewardDay", content);
        }
        
        /// <summary>
        /// Forced ads, loading, play button and the first cut scene events carry only the common
        /// fields.
        /// </summary>
        public void Trigger_ForcedAds()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            
            SendCustomEvent("forcedAds", content);
        }
        
        public void Trigger_FirstCutSceneStart()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            
            SendCustomEvent("firstCutScene_start", content);
        }
        
        public void Trigger_FirstCutSceneEnd()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            
            SendCustomEvent("firstCutScene_end", content);
        }
        
        public void Trigger_FirstDialogue()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            // The skip flag is added as its raw value, unlike dialogue_finish, which sends an
            // upper-cased string.
            content.Add("isSkipped", bookKeepingMiscData.firstDialogue_isSkipped);
			
            SendCustomEvent("firstDialogue", content);
        }
        
        public void Trigger_RefillLive()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            content.Add("liveAdd", bookKeepingPlayerData.refillLive_liveAdd);
            
            SendCustomEvent("refillLive", content);
        }
        
        public void Trigger_IAPOffer()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            // Offer type and bundle id are sent as strings. The schedule id and data source follow
            // the same rules as inAppPurchase, but no remaining time is added.
            content.Add("type", bookKeepingIAPData.iapOffer_iapOfferType.ToString());
            content.Add("bundleID", bookKeepingIAPData.iapOffer_bundleID.ToString());
            content.Add("levelID", playerAnalyticsData.lastLevelPlayedName.Value.ToString());

            var iapCurrentScheduleData = bookKeepingLoadData.currentIAPOffer.Value;
            if (iapCurrentScheduleData != null)
            {
                content.Add("iapScheduleId", iapCurrentScheduleData.ID.ToString());
                if (iapCurrentScheduleData is IAPScheduleOnlineData)
                {
                    content.Add("dataSource", AnalyticsConst.IAPDataSource.REMOTE.ToString());
                }
                else
                {
                    content.Add("dataSource", AnalyticsConst.IAPDataSource.LOCAL.ToString());
                }
            }
            else
            {
                content.Add("iapScheduleId", string.Empty);
                content.Add("dataSource", AnalyticsConst.IAPDataSource.LOCAL.ToString());
            }
            SendCustomEvent("iapOffer", content);
        }
        
        public void Trigger_ClickLog()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            // Page id and source are sent by name, from the misc bookkeeping values the caller
            // sets.
            content.Add("pageId", bookKeepingMiscData.clickLog_pageId.ToString());
            content.Add("source", bookKeepingMiscData.clickLog_source.ToString());
            
            SendCustomEvent("clickLog", content);
        }

        public void Trigger_AnnouncementStart()
        {
            // When there is no announcement holder, or it holds no value, nothing is sent at all;
            // the event is not sent with an empty id.
            if (bookKeepingLoadData.currentAnnouncement != null && bookKeepingLoadData.currentAnnouncement.Value != null)
            {
                Dictionary<string, object> content = CreateAnalyticsEvent();
                content.Add("announcementId", bookKeepingLoadData.currentAnnouncement.Value.GetId());
                
                SendCustomEvent("announcement_start", content);
            }
        }

        public void Trigger_AnnouncementClicked()
        {
            // Same guard as announcement_start, so both events fire only for a loaded
            // announcement.
            if (bookKeepingLoadData.currentAnnouncement != null && bookKeepingLoadData.currentAnnouncement.Value != null)
            {
                Dictionary<string, object> content = CreateAnalyticsEvent();
                content.Add("announcementId", bookKeepingLoadData.currentAnnouncement.Value.GetId());
                
                SendCustomEvent("announcement_clicked", content);
            }
        }
		    	
        public void Trigger_FinishLevel(int level)	
        {	
            Dictionary<string,object> content = CreateAnalyticsEvent();
			
            // Each level gets its own event name with only the common fields; for example, level 5
            // sends finishLevel5.
            SendCustomEvent("finishLevel" + level, content);	
        }

        public void Trigger_DialogueFinish()
        {
            Dictionary<string, object> content = CreateAnalyticsEvent();
            content.Add("dialogueId", bookKeepingMiscData.dialogueQuestId);
            // The flag is converted with ToString and then upper-cased, so a bool true is sent as
            // the string TRUE.
            content.Add("isSkipped", bookKeepingMiscData.dialogue_isSkipped.ToString().ToUpper());

            SendCustomEvent("dialogue_finish", content);
        }

        public void Trigger_DailyRewards()
        {
            Dictionary<string, object> content = CreateAnalyticsEvent();
            // The reward id is read from reward bookkeeping, which the caller sets before
            // triggering.
            content.Add("rewardId", bookKeepingRewardData.dailyRewardId);
            
            SendCustomEvent("dailyRewards", content);
        }

        public void Trigger_InitialLoadingStart()
        {
            Dictionary<string, object> content = CreateAnalyticsEvent();

            SendCustomEvent("loadingStart", content);
        }

        public void Trigger_InitialLoadingFinish()
        {
            Dictionary<string, object> content = CreateAnalyticsEvent();

            SendCustomEvent("loadingFinish", content);
        }

        public void Trigger_SplashPlayButton()
        {
            Dictionary<string, object> content = CreateAnalyticsEvent();

            SendCustomEvent("playButton", content);
        }

        public void Trigger_FirstDialogueStart()
        {
            Dictionary<string, object> content = CreateAnalyticsEvent();
            
            SendCustomEvent("firstDialogueStart", content);
        }
        
        public void Trigger_BoosterAdvice()
        {
            Dictionary<string,object> content = CreateAnalyticsEvent();
            content.Add("levelID", bookKeepingMatchThreeAnalyticsData.currentLevelName);
            // Offer result and booster id are sent by enum name; the level name must already be
            // set in match-three bookkeeping.
            content.Add("result", bookKeepingMatchThreeAnalyticsData.adviceOfferType.ToString());
            content.Add("boosterId", bookKeepingMatchThreeAnalyticsData.adviceBoosterId.ToString());
                   
            SendCustomEvent("boosterAdvice", content);
        }
        #endregion
        
        #region Analytics common function
        /// <summary>
        /// Every event passes through here. The module is called first and the signal fired after
        /// it, so if the module throws, no signal is fired.
        /// </summary>
        private void SendCustomEvent(string eventName, Dictionary<string, object> parameters)
        {
            module.SendCustomEvent(eventName, parameters);
            analyticsEventFireSignal.Fire(eventName);
        }
        
        /// <summary>
        /// Builds a combo name from two explosive types. Equal types give DOUBLE_&lt;type&gt;. For
        /// mixed pairs the higher-priority type (RAINBOW, then FLYING, then AREA) goes first, so
        /// AREA and RAINBOW in either order give RAINBOW_AREA.
        /// </summary>
        public string GetBombComboID(ExplosiveType type1, ExplosiveType type2)
        {
            // Stays empty when the types differ and neither one is RAINBOW, FLYING or AREA.
            string comboID = string.Empty;
            if (type1 == type2)
            {
                comboID = "DOUBLE_" + type1.ToString();
            }
            else if (type1 == ExplosiveType.RAINBOW || type2 == ExplosiveType.RAINBOW)
            {
                if (type1 == ExplosiveType.RAINBOW)
                {
                    comboID = type1.ToString() + "_" + type2.ToString();
                }
                else
                {
                    comboID = type2.ToString() + "_" + type1.ToString();
                }
            }
            else if (type1 == ExplosiveType.FLYING || type2 == ExplosiveType.FLYING)
            {
                if (type1 == ExplosiveType.FLYING)
                {
                    comboID = type1.ToString() + "_" + type2.ToString();
                }
                else
                {
                    comboID = type2.ToString() + "_" + type1.ToString();
                }
            }
            else if (type1 == ExplosiveType.AREA || type2 == ExplosiveType.AREA)
            {
                if (type1 == ExplosiveType.AREA)
                {
                    comboID = type1.ToString() + "_" + type2.ToString();
                }
                else
                {
                    comboID = type2.ToString() + "_" + type1.ToString();
                }
            }
            return comboID;
        }
        
        /// <summary>
        /// Builds the common fields every event starts with. Triggers then add their own keys with
        /// Dictionary.Add, which throws ArgumentException if a trigger adds a key already used
        /// here, such as questID or playID.
        /// </summary>
        private Dictionary<string, object> CreateAnalyticsEvent()
        {
            // One UTC reading feeds the UTC field, the day count and the last play date, so those
            // three agree with each other.
            DateTime now = DateTime.UtcNow;
            
            float utcTime = DateTimeUtility.DateTime_GetCurrentUTC(now);
            // logTime reads the clock again inside GetCurrentLogTime instead of using now.
            int logTime = GetCurrentLogTime();
            int dayCount = bookKeepingAnalyticsData.GetDayCount(now);
            int sessionCount = (int)playerAnalyticsData.sessionCount.Value;
            
            // Incremented before it is written into the payload, so the eventCount sent includes
            // this event.
            bookKeepingAnalyticsData.eventCount++;
            // Every event, not just play events, updates the last play date; DateTime.ToString
            // formats it in the current culture's default format.
            playerAnalyticsDataMutator.SetLastPlayDate(now.ToString());
            
            // Create the event dictionary
           Dictionary<string,object> content = new Dictionary<string,object>();
           content.Add("UTC", utcTime);
           content.Add("logTime", logTime);
           content.Add("dayCount", dayCount);
           content.Add("sessionCount", sessionCount);
           content.Add("eventCount", bookKeepingAnalyticsData.eventCount);
           // Numeric player values are cast to int before they are sent.
           content.Add("currCoin", (int)playerStateData.coin.Value);
           content.Add("currDust", (int)playerStateData.star.Value);
           content.Add("playID", (int)playerAnalyticsData.playId.Value);
           content.Add("iapID", (int)playerAnalyticsData.iapCount.Value);
           content.Add("questID", (int)playerAnalyticsData.questFinishCount.Value);
           content.Add("analyticsVersion", gameConfigGetter.GameConfig_Analytics_GetAnalyticsVersion());
           content.Add("currLives", (int)playerStateData.life.Value);

           return content;
        }
        
        private int GetCurrentLogTime()
        {
            // Counts whole seconds since 1970-01-01 from the current UTC time; the int cast drops
            // any fractional second instead of rounding it.
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1);
            int timeInSeconds = (int)ts.TotalSeconds;
            return timeInSeconds;
        }
        #endregion
	}
}
