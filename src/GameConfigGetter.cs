/*
 * Exposes each economy and analytics setting through its own getter, reading the config objects
 * that GameSettingManager fills at startup. Most getters wrap the row's value in a new
 * MultipliedObscuredInt with 1f as the first argument, so each call allocates a fresh wrapper and
 * reads the config as it is at that moment. Analytics getters return plain values, the rewarded-ad
 * getters look rows up by id, and the Facebook reward getter falls back to a Misc coin amount.
 * Getters reading the four loaded rows or the analytics row throw if called before loading, since
 * those start null.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Zenject;
using UnityEngine;

public class GameConfigGetter
{
    [Inject]
    private MultiplierSystem multiplierSystem = null;

    /// <summary>
    /// Its four rows are set by GameSettingManager.Initialize; the rewarded-ad and rewards members
    /// instead start from their initializers.
    /// </summary>
    [Inject]
    private GameEconomyConfig gameEconomyConfig = null;

    /// <summary>
    /// Holds only analyticsRow, loaded from the Analytics settings file without the obscured-value
    /// converter.
    /// </summary>
    [Inject]
    private GameAnalyticsConfig gameAnalyticsConfig = null;

    public GameConfigGetter()
    {
    }

    #region Ads
    /// <summary>
    /// The row is read at call time, not cached, so replacing AdsCurrencyConstant changes what the
    /// next call returns.
    /// </summary>
    public MultipliedObscuredInt GameConfig_Ads_GetInterstitialAdsInterval()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.AdsCurrencyConstant.interstitialAdsInterval);
    }

    public MultipliedObscuredInt GameConfig_Ads_GetCoinPerVideoAds()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.AdsCurrencyConstant.coinPerVideoAds);
    }

    public MultipliedObscuredInt GameConfig_Ads_GetCoinPerVideoAdsMin()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.AdsCurrencyConstant.coinPerVideoAdsMin);
    }

    public MultipliedObscuredInt GameConfig_Ads_GetCoinPerVideoAdsMax()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.AdsCurrencyConstant.coinPerVideoAdsMax);
    }

    public MultipliedObscuredInt GameConfig_Ads_GetLifePerVideoAds()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.AdsCurrencyConstant.lifePerVideoAds);
    }

    public MultipliedObscuredInt GameConfig_Ads_GetLifeVideoAdsCooldown()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.AdsCurrencyConstant.lifeVideoAdsCooldown);
    }

    public MultipliedObscuredInt GameConfig_Ads_GetCoinVideoAdsWidgetLv()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.AdsCurrencyConstant.coinVideoAdsWidgetLv);
    }

    public MultipliedObscuredInt GameConfig_Ads_GetLifeVideoAdsWidgetLv()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.AdsCurrencyConstant.lifeVideoAdsWidgetLv);
    }
    #endregion

    #region Analytics
    public int GameConfig_Analytics_GetAnalyticsVersion()
    {
        // Returns 0 if the Analytics JSON omits the key, since the field has no initializer.
        return gameAnalyticsConfig.analyticsRow.analyticsVersion;
    }

    public float GameConfig_Analytics_GetPlayerIdleThreshold()
    {
        // Likewise 0f when the key is omitted.
        return gameAnalyticsConfig.analyticsRow.playerIdleThreshold;
    }

    public bool GameConfig_Analytics_CurrentLevelTriggerFinishLevel(int level)
    {
        // The list has no default, so if the JSON omits it this throws NullReferenceException;
        // otherwise a linear search where duplicates do no harm, e.g. a list of 5 and 10 gives
        // true for 10 and false for 11.
        return gameAnalyticsConfig.analyticsRow.levelFinishTriggerList.Contains(level);
    }
    #endregion

    #region Booster
    public MultipliedObscuredInt GameConfig_Booster_GetShovelCoinCost()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.BoosterCurrencyConstant.shovelCoinCost);
    }

    public MultipliedObscuredInt GameConfig_Booster_GetBoosterAmountPurchase()
    {
        // Defaults to 3; a settings value of 0 or below is returned as is, with no bound applied
        // here.
        return new MultipliedObscuredInt(1f, gameEconomyConfig.BoosterCurrencyConstant.boosterAmountPerPurchase);
    }

    public MultipliedObscuredInt GameConfig_Booster_GetBooster1CoinCost()
    {
        // The three booster prices are separate fields, 1300, 1500 and 1900 by default; no getter
        // here takes a booster index.
        return new MultipliedObscuredInt(1f, gameEconomyConfig.BoosterCurrencyConstant.booster1CoinCost);
    }

    public MultipliedObscuredInt GameConfig_Booster_GetBooster2CoinCost()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.BoosterCurrencyConstant.booster2CoinCost);
    }

    public MultipliedObscuredInt GameConfig_Booster_GetBooster3CoinCost()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.BoosterCurrencyConstant.booster3CoinCost);
    }
    #endregion

    #region Gameplay
    public MultipliedObscuredInt GameConfig_Gameplay_GetBaseCoinPerNormalLevel()
    {
        // Normal and hard levels have separate base coin rewards, 50 and 100 by default in
        // GameplayRow.
        return new MultipliedObscuredInt(1f, gameEconomyConfig.GamePlayCurrencyConstant.baseCoinPerNormalLevel);
    }

    public MultipliedObscuredInt GameConfig_Gameplay_GetBaseCoinPerHardLevel()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.GamePlayCurrencyConstant.baseCoinPerHardLevel);
    }

    public MultipliedObscuredInt GameConfig_Gameplay_GetSugarRushCoinPerBombMin()
    {
        // Also read as the inclusive lower and upper bounds of the draw in the parameterless
        // GetSugarRushCoinPerBomb.
        return new MultipliedObscuredInt(1f, gameEconomyConfig.GamePlayCurrencyConstant.sugarRushCoinPerBombMin);
    }

    public MultipliedObscuredInt GameConfig_Gameplay_GetSugarRushCoinPerBombMax()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.GamePlayCurrencyConstant.sugarRushCoinPerBombMax);
    }

    public MultipliedObscuredInt GameConfig_Gameplay_GetSugarRushCoinPerBomb()
    {
        // Draws afresh on each call by reading both bounds; Unity's integer Random.Range excludes
        // its upper bound, so the +1 makes the max reachable: with the defaults 1 and 2 this calls
        // Range(1, 3) and yields 1 or 2.
        return new MultipliedObscuredInt(1f, Random.Range(GameConfig_Gameplay_GetSugarRushCoinPerBombMin().Value, GameConfig_Gameplay_GetSugarRushCoinPerBombMax().Value + 1));
    }

    /// <summary>
    /// The fixed coins a bomb of this kind is worth when the sugar rush is counted up at once
    /// (skipped); the config sets one rate, sugarRushCoinPerBomb, for every kind.
    /// </summary>
    public MultipliedObscuredInt GameConfig_Gameplay_GetSugarRushCoinPerBomb(ExplosiveType explosiveType)
    {
        // Unlike the parameterless overload, this draws nothing from the min/max range: it always
        // returns the row's sugarRushCoinPerBomb, 5 by default.
        return new MultipliedObscuredInt(1f, gameEconomyConfig.GamePlayCurrencyConstant.sugarRushCoinPerBomb);
    }

    public MultipliedObscuredInt GameConfig_Gameplay_GetAddTurnPerContinue()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.GamePlayCurrencyConstant.addTurnPerContinue);
    }

    public MultipliedObscuredInt GameConfig_Gameplay_GetContinueCoin1()
    {
        // Four separate continue prices, 900, 1200, 1500 and 1800 by default; this class has no
        // getter that picks one by continue count.
        return new MultipliedObscuredInt(1f, gameEconomyConfig.GamePlayCurrencyConstant.continueCoin1);
    }

    public MultipliedObscuredInt GameConfig_Gameplay_GetContinueCoin2()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.GamePlayCurrencyConstant.continueCoin2);
    }

    public MultipliedObscuredInt GameConfig_Gameplay_GetContinueCoin3()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.GamePlayCurrencyConstant.continueCoin3);
    }

    public MultipliedObscuredInt GameConfig_Gameplay_GetContinueCoin4()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.GamePlayCurrencyConstant.continueCoin4);
    }

    public MultipliedObscuredInt GameConfig_Gameplay_GetStarPerNormalLevel()
    {
        // Normal and hard levels each give 1 star by default, but as separate fields they can be
        // set apart.
        return new MultipliedObscuredInt(1f, gameEconomyConfig.GamePlayCurrencyConstant.starPerNormalLevel);
    }

    public MultipliedObscuredInt GameConfig_Gameplay_GetStarPerHardLevel()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.GamePlayCurrencyConstant.starPerHardLevel);
    }

    public MultipliedObscuredInt GameConfig_Gameplay_GetMaxPlayableLevelLimit()
    {
        // Returned as is, with no check against any level count; 50 by default.
        return new MultipliedObscuredInt(1f, gameEconomyConfig.GamePlayCurrencyConstant.maxPlayableLevelLimit);
    }
    #endregion

    #region Misc
    public MultipliedObscuredInt GameConfig_Misc_GetLifeRefreshSeconds()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.lifeRefreshSeconds);
    }

    public MultipliedObscuredInt GameConfig_Misc_GetLifeMaximum()
    {
        // No clamping here: whatever the Misc file holds, including 0 or a negative number, is
        // passed through.
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.lifeMaximum);
    }

    public MultipliedObscuredInt GameConfig_Misc_GetCoinForReplenishLife()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.coinForReplenishLife);
    }

    public MultipliedObscuredInt GameConfig_Misc_GetCoinPerQuestWaitSecond()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.coinPerQuestWaitSeconds);
    }

    public MultipliedObscuredInt GameConfig_Misc_GetCoinChangeDecor()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.coinChangeDecor);
    }

    public MultipliedObscuredInt GameConfig_Misc_GetCoinConnectFB()
    {
        // Also the fallback coin amount for the first Facebook link reward when the rewards row
        // has no list.
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.coinConnectFB);
    }

    public MultipliedObscuredInt GameConfig_Misc_GetInitialCoin()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.initialCoin);
    }

    public MultipliedObscuredInt GameConfig_Misc_GetRateUsStartLevel()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.rateUsStartLevel);
    }

    public MultipliedObscuredInt GameConfig_Misc_GetRateUsRepeatLevel()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.rateUsRepeatLevel);
    }

    public MultipliedObscuredInt GameConfig_Misc_GetDailyRewardUILevel()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.dailyRewardUILevel);
    }

    public MultipliedObscuredInt GameConfig_Misc_GetAnnouncementUILevel()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.announcementUILevel);
    }

    public MultipliedObscuredInt GameConfig_Misc_GetRemoteIAPUILevel()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.remoteIAPUILevel);
    }

    public MultipliedObscuredInt GameConfig_Misc_GetForcedAdsUILevel()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.forcedAdsUILevel);
    }

    public MultipliedObscuredInt GameConfig_Misc_GetTimeOutOperationDuration()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.timeOutOperationDuration);
    }

    /// <summary>
    /// The daily reward opens at the daily reward widget level.
    /// </summary>
    public MultipliedObscuredInt GameConfig_Misc_GetDailyRewardLevel()
    {
        // Delegates instead of reading a separate field, so both getters always agree and changing
        // dailyRewardUILevel moves both.
        return GameConfig_Misc_GetDailyRewardUILevel();
    }

    public MultipliedObscuredInt GameConfig_Misc_GetDailyDealLevel()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.MiscCurrencyConstant.dailyDealUILevel);
    }
    #endregion

    #region Rewarded Ads
    /// <summary>
    /// An id with no row gets the row defaults.
    /// </summary>
    private RewardedAdsRow GetRewardedAdsRow(string id)
    {
        // Find returns the first row whose ID equals id, so with duplicate IDs only the first is
        // ever read; a miss gives null, which is handled below.
        var row = gameEconomyConfig.RewardedAdsCurrencyConstant.Find(x => x.ID == id);
        // A new default row is built per call, so a lookup for an unknown id never adds anything
        // to the list.
        return row ?? new RewardedAdsRow();
    }

    public MultipliedObscuredInt GameConfig_RewardedAds_GetMaxWatch(string id)
    {
        // Each getter repeats the lookup, so reading both max watch and cooldown for one id
        // searches the list twice.
        return new MultipliedObscuredInt(1f, GetRewardedAdsRow(id).maxWatch);
    }

    public MultipliedObscuredInt GameConfig_RewardedAds_GetCooldown(string id)
    {
        return new MultipliedObscuredInt(1f, GetRewardedAdsRow(id).cooldown);
    }

    public MultipliedObscuredInt GameConfig_LoadoutRewardedAds_GetMoveAddedAmount()
    {
        // GameSettingManager does not set this row; it starts as a new RewardedAdsLoadoutRow.
        return new MultipliedObscuredInt(1f, gameEconomyConfig.RewardedAdsLoadoutCurrencyConstant.moveAddedAmount);
    }

    public MultipliedObscuredInt GameConfig_LoadoutRewardedAds_GetOfferIntervalInSeconds()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.RewardedAdsLoadoutCurrencyConstant.offerIntervalInSeconds);
    }

    public MultipliedObscuredInt GameConfig_LoadoutRewardedAds_GetOfferIntervalInLoseCount()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.RewardedAdsLoadoutCurrencyConstant.offerIntervalInLoseCount);
    }

    public MultipliedObscuredInt GameConfig_LoadoutRewardedAds_GetMinimumLevelRequirement()
    {
        return new MultipliedObscuredInt(1f, gameEconomyConfig.RewardedAdsLoadoutCurrencyConstant.minimumLevelRequirement);
    }
    #endregion

    #region Rewards
    /// <summary>
    /// No settings file fills the rewards row: without a list there, the first link gives the Misc row's
    /// coinConnectFB coins.
    /// </summary>
    public System.Collections.Generic.List<IRewardData> GameConfig_Rewards_GetFirstFacebookLinkRewards()
    {
        var rewards = gameEconomyConfig.RewardsCurrencyConstant.firstFacebookLinkRewardList;
        // Only null triggers the fallback; an empty list from config returns no rewards.
        if (rewards == null)
            rewards = new System.Collections.Generic.List<Fentaza.Dreamscapes.GenericReward> { new Fentaza.Dreamscapes.GenericReward { RewardType = Fentaza.Dreamscapes.IAPPrizeType.COIN, Amount = GameConfig_Misc_GetCoinConnectFB().Value } };
        // ConvertAll builds a new list on each call, so callers can add or remove items without
        // touching the config list, though the reward objects inside are shared.
        return rewards.ConvertAll(x => (IRewardData)x);
    }
    #endregion
}
