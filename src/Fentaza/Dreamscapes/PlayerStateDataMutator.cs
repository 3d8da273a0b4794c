/*
 * Changes the player's core state on the injected PlayerStateData: level, coins, lives, stars,
 * area progress, language, win and lose streaks, the win-level event count and rewarded-ad timers.
 * The coin overloads that take a source or a goal fire the injected coin signals after changing
 * the balance, while the plain overloads change only the balance. Limits and cooldowns come from
 * GameConfigGetter. Lives are capped at the configured maximum, the life ad cooldown sets the next
 * allowed watch time, and each rewarded ad id defaults to its configured maximum number of
 * watches.
 */
namespace Fentaza.Dreamscapes
{
    using System;
    using UnityEngine;
    using Zenject;

    public class PlayerStateDataMutator
    {
        [Inject]
        private GameConfigGetter gameConfigGetter;

        [Inject]
        private PlayerStateData playerStateData;

        [Inject]
        private BookKeepingPlayerData bookKeepingPlayerData;

        [Inject]
        private GlobalSignal.CoinGetSignal coinGetSignal;

        [Inject]
        private GlobalSignal.CoinUseSignal coinUseSignal;

        // public ================================================= //
        public PlayerStateDataMutator()
        {

        }

        public void SetLevel(Int32 val)
        {
            this.playerStateData.level.Value = val;
        }

        public void AddLevel(Int32 val)
        {
            this.playerStateData.level.Value += val;
        }

        public void SetCoin(Int32 val)
        {
            this.playerStateData.coin.Value = val;
        }

        public void AddCoin(Int32 val)
        {
            this.playerStateData.coin.Value += val;
        }
        
        public void AddCoin(Int32 val, AnalyticsConst.CoinSource coinSource)
        {
            // The balance changes first, and then the signal fires with the same amount and the
            // source.
            this.AddCoin(val);

            this.coinGetSignal.Fire(val, coinSource);
        }

        public void UseCoin(Int32 val)
        {
            // The balance is lowered with no floor, so 30 minus 50 gives -20; IsCoinEnough tells
            // whether a cost fits.
            this.playerStateData.coin.Value -= val;
        }

        public void UseCoin(Int32 val, AnalyticsConst.CoinUsageGoal coinUsageGoal)
        {
            this.UseCoin(val);

            this.coinUseSignal.Fire(val, coinUsageGoal);
        }

        public Boolean IsCoinEnough(Int32 cost)
        {
            // An equal balance counts as enough, so 30 coins cover a cost of 30.
            return this.playerStateData.coin.Value >= cost;
        }

        // Life
        public void SetLife(Int32 val)
        {
            this.playerStateData.life.Value = val;
        }

        public void AddLife(Int32 val)
        {
            this.playerStateData.life.Value += val;
            // Lives are clamped after adding, so with a maximum of 5, 4 plus 3 becomes 5; only the
            // upper bound is applied here.
            if (this.playerStateData.life.Value > this.gameConfigGetter.GameConfig_Misc_GetLifeMaximum().Value)
            {
                this.playerStateData.life.Value = this.gameConfigGetter.GameConfig_Misc_GetLifeMaximum().Value;
            }
        }

        public void SetLifeLastChanged(Double val)
        {
            this.playerStateData.lifeLastChanged.Value = val;
        }

        // Star
        public void SetStar(Int32 val)
        {
            this.playerStateData.star.Value = val;
        }

        public void AddStar(Int32 val)
        {
            this.playerStateData.star.Value += val;
        }

        // Progress
        public void SetAreaProgress(Int32 val)
        {
            this.playerStateData.currentAreaProgress.Value = val;
        }

        public void AddAreaProgress(Int32 val)
        {
            this.playerStateData.currentAreaProgress.Value += val;
        }

        public void SetEverPlayOn(Boolean val)
        {
            this.playerStateData.playerEverPlayOn.Value = val;
        }

        public void SetValidWatchAdsLifeTime(String val)
        {
            this.playerStateData.validWatchAdsLifeTime.Value = val;
        }

        public void SetValidWatchAdsLifeTimeToNow()
        {
            // The next allowed watch time is now plus the configured cooldown in seconds,
            // converted to Int32, and it is stored as a string for IsValidToWatchAdsLife to parse.
            DateTime result = DateTime.UtcNow.AddSeconds((Int32)this.gameConfigGetter.GameConfig_Ads_GetLifeVideoAdsCooldown().Value);
            this.SetValidWatchAdsLifeTime(result.ToString());
        }

        public Boolean IsValidToWatchAdsLife()
        {
            // When nothing is stored yet, watching is allowed at once.
            if (String.IsNullOrEmpty(this.playerStateData.validWatchAdsLifeTime.Value))
                return true;
            DateTime date = DateTime.Parse(this.playerStateData.validWatchAdsLifeTime.Value);
            // A stored time strictly earlier than now means the cooldown is over.
            if (date < DateTime.UtcNow)
            {
                return true;
            }
            return false;
        }

        public void SetCurrentLanguage(String val)
        {
            this.playerStateData.currentLanguage.Value = val;
        }
        
        /// <summary>
        /// Check if system language has traversed at least once and saved into PlayerState.
        /// </summary>
        public Boolean IsLanguageSaved()
        {
            return !String.IsNullOrEmpty(this.playerStateData.currentLanguage.Value);
        }

        /// <summary>
        /// Returns the saved language code, or en-US when none has been saved yet.
        /// </summary>
        public String GetSafeCurrentLanguage()
        {
            if (String.IsNullOrEmpty(this.playerStateData.currentLanguage.Value))
            {
                return "en-US";
            }
            return this.playerStateData.currentLanguage.Value;
        }

        // Win and lose streaks
        public void SetWinStreakCount(Int32 val)
        {
            this.playerStateData.playerWinStreakCount.Value = val;
        }

        public void SetWinStreakResetableCount(Int32 val)
        {
            this.playerStateData.playerWinStreakResetableCount.Value = val;
        }

        public void ResetWinStreakResetableCount()
        {
            this.SetWinStreakResetableCount(0);
        }

        public void SetWinStreakLastEventId(String val)
        {
            this.playerStateData.playerWinStreakLastEventId.Value = val;
        }

        public void SetPlayerLoseStreakCount(Int32 val)
        {
            this.playerStateData.playerLoseStreakCount.Value = val;
        }

        // Win-level (gown) event
        public void AddPlayerGownWinLevelCount(Int32 val)
        {
            this.playerStateData.playerGownWinLevelCount.Value += val;
        }

        public void ResetPlayerGownWinLevelCount()
        {
            this.playerStateData.playerGownWinLevelCount.Value = 0;
        }

        public void SetPlayerGownWinLevelLastEventId(String val)
        {
            this.playerStateData.playerGownWinLevelLastEventId.Value = val;
        }

        // Rewarded ads
        public void SetLastLoadoutAdsTime(Double val)
        {
            this.playerStateData.lastLoadoutAds.Value = val;
        }

        /// <summary>
        /// An id never watched has all its watches left.
        /// </summary>
        public Int32 GetWatchRewardAdsTryCount(String id)
        {
            int val;
            // A stored count is returned even when it is 0; only a missing id falls back to the
            // configured maximum.
            if (this.playerStateData.watchRewardAdsTryCount.TryGetValue(id, out val))
                return val;
            return this.gameConfigGetter.GameConfig_RewardedAds_GetMaxWatch(id).Value;
        }

        public void SetWatchRewardAdsTryCount(String id, Int32 val)
        {
            // The indexer adds a new id or overwrites an existing one.
            this.playerStateData.watchRewardAdsTryCount[id] = val;
        }

        public void AddWatchRewardAdsTryCount(String id, Int32 val)
        {
            // For an unseen id the base is the configured maximum, so with a maximum of 3 and val
            // -1 the stored count becomes 2.
            this.SetWatchRewardAdsTryCount(id, this.GetWatchRewardAdsTryCount(id) + val);
        }

        /// <summary>
        /// An id never watched counts as changed now, so its countdown starts from the first read.
        /// </summary>
        public Double GetWatchRewardAdsLastChanged(String id)
        {
            double val;
            if (!this.playerStateData.watchRewardAdsLastChanged.TryGetValue(id, out val))
            {
                // The first read writes the current timestamp, so later reads of the same id
                // return this value until SetWatchRewardAdsLastChanged changes it.
                val = LifeSystem.GetUnixTimestampNow();
                this.playerStateData.watchRewardAdsLastChanged[id] = val;
            }
            return val;
        }

        public void SetWatchRewardAdsLastChanged(String id, Double val)
        {
            this.playerStateData.watchRewardAdsLastChanged[id] = val;
        }
    } // PlayerStateDataMutator
} // Fentaza.Dreamscapes
