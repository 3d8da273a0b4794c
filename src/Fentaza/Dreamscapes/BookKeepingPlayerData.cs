using UniRx;
using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Rules read from the player's saved state and the config (lives, level gates), the app-version
    /// flags of this run, and the coin values kept for the next analytics event.
    /// </summary>
    public class BookKeepingPlayerData
    {
        [Inject]
        private PlayerStateData playerStateData = null;

        [Inject]
        private GameConfigGetter gameConfigGetter = null;

        [Inject]
        private LifeSystem lifeSystem = null;

        [Inject]
        private BookKeepingMatchThreeLoadData bookKeepingMatchThreeLoadData = null;

        public int coin_coinGotCount;
        public AnalyticsConst.CoinSource coin_source;
        public int coin_coinSpentCount;
        public AnalyticsConst.CoinUsageGoal coin_usageGoal;
        public int refillLive_liveAdd;

        public BoolReactiveProperty isUsingLoadoutAdsBonus;
        public BoolReactiveProperty isAppVersionOutOfDate;
        public BoolReactiveProperty isAppVersionMandatoryUpdate;

        public BookKeepingPlayerData()
        {
            isUsingLoadoutAdsBonus = new BoolReactiveProperty(false);
            isAppVersionOutOfDate = new BoolReactiveProperty(false);
            isAppVersionMandatoryUpdate = new BoolReactiveProperty(false);
        }

        #region Lives
        public bool IsPlayerLifeMaximum
        {
            get { return playerStateData.life.Value >= gameConfigGetter.GameConfig_Misc_GetLifeMaximum().Value; }
        }

        public bool IsPlayerLifeUnlimited
        {
            get { return playerStateData.unlimitedLifeRemainingTime.Value > 0; }
        }

        /// <summary>
        /// No life left and no unlimited-life time running.
        /// </summary>
        public bool IsPlayerLifeEmpty
        {
            get { return playerStateData.life.Value <= 0 && !IsPlayerLifeUnlimited; }
        }

        /// <summary>
        /// A garden level is played again on the player's lives, an event level on the event's tries.
        /// </summary>
        public bool CanPlayAgain
        {
            get
            {
                return bookKeepingMatchThreeLoadData.IsCurrentStateNormalLevel
                    ? !IsPlayerLifeEmpty
                    : !lifeSystem.IsPlayerLifeEmpty(bookKeepingMatchThreeLoadData.currentStateId);
            }
        }
        #endregion

        #region Level gates
        /// <summary>
        /// Every playable level is won: the next level is past the playable limit.
        /// </summary>
        public bool IsMaxLevelReached
        {
            get { return playerStateData.level.Value > gameConfigGetter.GameConfig_Gameplay_GetMaxPlayableLevelLimit().Value; }
        }

        public bool ShouldShowAnnouncement
        {
            get { return playerStateData.level.Value >= gameConfigGetter.GameConfig_Misc_GetAnnouncementUILevel().Value; }
        }

        public bool ShouldShowRemoteIAP
        {
            get { return playerStateData.level.Value >= gameConfigGetter.GameConfig_Misc_GetRemoteIAPUILevel().Value; }
        }

        public bool ShouldShowForcedAds
        {
            get { return playerStateData.level.Value >= gameConfigGetter.GameConfig_Misc_GetForcedAdsUILevel().Value; }
        }

        /// <summary>
        /// The win-level (gown) and win-streak events come with the announcements, so they open at
        /// the announcement level.
        /// </summary>
        public bool ShouldShowWinLevelGown
        {
            get { return ShouldShowAnnouncement; }
        }

        public bool ShouldShowWinStreakBuff
        {
            get { return ShouldShowAnnouncement; }
        }

        public bool ShouldAddWinStreak
        {
            get { return ShouldShowAnnouncement; }
        }

        /// <summary>
        /// Levels made for a newer app are not fetched by an app that is out of date.
        /// </summary>
        public bool ShouldDownloadMissingLevels
        {
            get { return !isAppVersionOutOfDate.Value; }
        }
        #endregion

        public void SetCoinGet(int amount, AnalyticsConst.CoinSource source)
        {
            coin_coinGotCount = amount;
            coin_source = source;
        }

        public void SetCoinUsed(int amount, AnalyticsConst.CoinUsageGoal usageGoal)
        {
            coin_coinSpentCount = amount;
            coin_usageGoal = usageGoal;
        }

        public void SetIsUsingLoadoutAdsBonus(bool value)
        {
            isUsingLoadoutAdsBonus.Value = value;
        }

        public void SetIsAppVersionOutOfDate(bool value)
        {
            isAppVersionOutOfDate.Value = value;
        }

        public void SetIsAppVersionMandatoryUpdate(bool value)
        {
            isAppVersionMandatoryUpdate.Value = value;
        }
    }
}
