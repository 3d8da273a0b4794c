/*
 * Counts gameplay-scene loads and decides when an interstitial ad is due. Initialize hooks Unity's
 * sceneLoaded event and Dispose unhooks it. Each gameplay load adds one to playTimes, but only
 * while ShouldShowForcedAds holds. TryToShowAdsInGameplay shows the ad once the count reaches the
 * configured interval.
 */
using UnityEngine;
using Zenject;
using System;
using UnityEngine.SceneManagement;
using UniRx;
using Fentaza.Dreamscapes;

public class AdsGameplaySystem : BaseSystem, IInitializable, IDisposable {

    [Inject] AdsService adsService;
    [Inject] Fentaza.Dreamscapes.GlobalSignal.ForceAdsShowSignal forceAdsShowSignal;
    [Inject] BookKeepingPlayerData bookKeepingPlayerData;
    [Inject] GameConfigGetter gameConfigGetter;
    protected override void ExecuteSystem() {   }

    public int playTimes;

    public void Initialize() {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void Dispose() {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    public bool CheckShowAds {
        get {
            // With an interval of 3, the third counted gameplay load makes this true; an interval
            // of 0 or less makes it true even with no loads.
            return playTimes >= gameConfigGetter.GameConfig_Ads_GetInterstitialAdsInterval().Value;
        }
    }

    public string lastUnloadedSceneName;
    void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode) {
        OnSceneLoaded(scene.name);
    }

    public void OnSceneLoaded(string sceneName) {
        if (sceneName.Equals(SOLLERIOConstants.Scenes.Productions.GAMEPLAY)) {
            if (bookKeepingPlayerData.ShouldShowForcedAds)
                playTimes += 1;
        }
    }

    public bool TryToShowAdsInGameplay(Action adsFinishCallback) {

        if (CheckShowAds) {
            // The count is reset before the ad is requested, so counting restarts whether or not
            // the ad plays.
            ResetPlayTimes();
            forceAdsShowSignal.Fire();
            adsService.ShowInterstitialAds()
            .Subscribe(
                _ => { },
                obj => { adsFinishCallback(); },
                () => { adsFinishCallback(); }
            );
            return true;
        } else {
            return false;
        }
    }

    void ResetPlayTimes() {
        playTimes = 0;
    }
}
