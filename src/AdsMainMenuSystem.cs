/*
 * Decides whether the main-menu rewarded-ad widgets may appear and runs a rewarded ad.
 * CheckShowAds gates the coin widget on ad readiness, player level and the hasWatched flag.
 * CheckShowAdsLife gates the life widget on readiness, the mutator's watch check, the life state
 * and player level. ShowRewardedAds records the source, draws a coin reward, shows the ad and
 * reports the outcome through a two-flag callback.
 */
using UnityEngine;
using Zenject;
using System;
using UniRx;
using Fentaza.Dreamscapes;

public class AdsMainMenuSystem : BaseSystem, IInitializable {

    [Inject] private AdsService _adsService;
    [Inject] private GameConfigGetter gameConfigGetter;
    [Inject] private Fentaza.Dreamscapes.GlobalSignal.IncentAdsShowSignal _incentAdsShowSignal;
    [Inject] private PlayerStateData playerStateData;
    [Inject] private PlayerStateDataMutator playerStateDataMutator;
    [Inject] private BookKeepingPlayerData bookKeepingPlayerData;
    [Inject] private BookKeepingAdsData bookKeepingAdsData;

    /// <summary>
    /// Set when a coin-widget ad emits any result, even NONE; it hides the coin widget until
    /// Initialize or ReEnableRewardWidgetAds clears it.
    /// </summary>
    bool hasWatched = false;
    int coinReward;
    protected override void ExecuteSystem() { }

    public bool CheckShowAds {
        get {
            return 
                _adsService.isRewardedAdsReady() && 
                hasWatched == false && 
                playerStateData.level.Value >= gameConfigGetter.GameConfig_Ads_GetCoinVideoAdsWidgetLv().Value;
        }
    }

    public bool CheckShowAdsLife {
        get {
            return
                 _adsService.isRewardedAdsReady() &&
                 playerStateDataMutator.IsValidToWatchAdsLife() &&
                 !bookKeepingPlayerData.IsPlayerLifeMaximum &&
                 !bookKeepingPlayerData.IsPlayerLifeUnlimited &&
                 playerStateData.level.Value >= gameConfigGetter.GameConfig_Ads_GetLifeVideoAdsWidgetLv().Value;
        }
    }

    public void Initialize() {
        hasWatched = false;
    }

    public void ReEnableRewardWidgetAds() {
        hasWatched = false;
        playerStateDataMutator.SetValidWatchAdsLifeTime(string.Empty);
    }

    public void ShowRewardedAds(Action<bool, bool> adsFinishCallback, AnalyticsConst.IncentAdsSource incentAdsSource) {
        bookKeepingAdsData.incentAds_source = incentAdsSource;
        // The reward is drawn before the ad shows, so the same amount goes out with the signal
        // whether the ad finished or was skipped.
        coinReward = bookKeepingAdsData.GetRandomCoinRewardedVideo();
        _adsService.ShowRewardedAds()
            .Subscribe(
            adsResult => {
                if (incentAdsSource == AnalyticsConst.IncentAdsSource.COIN_WIDGET) {
                    hasWatched = true;
                }
                // The callback arguments are (finished, skipped): FINISHED gives (true, false),
                // SKIPPED gives (false, true) and FAILED gives (false, false). NONE calls nothing,
                // so the caller gets no answer for it.
                switch (adsResult.AdsShowResult) {
                    case AdsShowResult.FINISHED:
                        _incentAdsShowSignal.Fire(coinReward);
                        adsFinishCallback(true, false);
                        break;
                    case AdsShowResult.SKIPPED:
                        _incentAdsShowSignal.Fire(coinReward);
                        adsFinishCallback(false, true);
                        break;
                    case AdsShowResult.FAILED:
                        adsFinishCallback(false, false);
                        break;
                    case AdsShowResult.NONE:
                        break;
                }
            },
            (obj) => {
                // A stream error is logged and then reported like a failed ad, as (false, false).
                Debug.LogError("[SOLLERIO:Ads] Error : " + obj.Message);
                adsFinishCallback(false, false);
            });
    }
}
