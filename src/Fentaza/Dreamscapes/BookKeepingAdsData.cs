using UniRx;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// The rewarded video being offered: what it gives, where it was opened from and the coins it
    /// gave.
    /// </summary>
    public class BookKeepingAdsData
    {
        [Inject]
        private GameConfigGetter gameConfigGetter = null;

        public ReactiveProperty<IAPPrizeType> incentAds_currentRewardType;
        public AnalyticsConst.IncentAdsSource incentAds_source;
        public int incentAds_coinGet;

        public BookKeepingAdsData()
        {
            incentAds_currentRewardType = new ReactiveProperty<IAPPrizeType>(IAPPrizeType.COIN);
        }

        /// <summary>
        /// A coin reward between the configured minimum and maximum, both included.
        /// </summary>
        public int GetRandomCoinRewardedVideo()
        {
            int min = gameConfigGetter.GameConfig_Ads_GetCoinPerVideoAdsMin().Value;
            int max = gameConfigGetter.GameConfig_Ads_GetCoinPerVideoAdsMax().Value;
            return Random.Range(min, max + 1);
        }
    }
}
