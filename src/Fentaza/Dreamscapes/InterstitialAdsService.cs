/*
 * Shows interstitial ads through AdsService only to players with no recorded in-app purchases,
 * unless the caller forces it; otherwise it returns a stream holding a NONE result.
 */
using System;
using UniRx;
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class InterstitialAdsService
    {
        [Inject]
        private AdsService adsService;

        [InjectOptional]
        private GlobalSignal.ForceAdsShowSignal forceAdsShowSignal;

        [InjectOptional]
        private PlayerAnalyticsData playerAnalyticsData;

        public bool ShouldShowInterstitial
        {
            get
            {
                if (playerAnalyticsData == null)
                {
                    return true;
                }

                return playerAnalyticsData.iapCount.Value <= 0;
            }
        }

        public IObservable<AdsResult> ShowInterstitialAds(bool forceShow = false)
        {
            if (ShouldShowInterstitial || forceShow)
            {
                // When bound, the force signal fires on every show, not only on forced ones.
                if (forceAdsShowSignal != null) forceAdsShowSignal.Fire();
                return adsService.ShowInterstitialAds();
            }

            return NoneInterstitialAdsStream();
        }

        private IObservable<AdsResult> NoneInterstitialAdsStream()
        {
            // Return emits the one result and completes, so subscribers still get an answer when
            // nothing is shown.
            return Observable.Return(new AdsResult() {AdsShowResult = AdsShowResult.NONE});
        }
    }
}
