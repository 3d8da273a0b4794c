/*
 * Decides whether a rewarded-ad booster offer can appear on the loadout screen, and opens the ad
 * state when the offer is chosen. isAvailable requires a ready ad, no loadout ad bonus already in
 * use and a minimum player level. It also requires either enough seconds since the last loadout ad
 * or a long enough lose streak. The selection arrives as a signal that is listened to only while
 * the component is enabled.
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;

public class GUILoadoutRewardedVideo : MonoBehaviour
{
    [Inject]
    private UIEvent _uiEvent;
    [Inject]
    private AdsService adsService;
    [Inject]
    private GameConfigGetter gameConfigGetter;
    [Inject]
    private BookKeepingPlayerData bookKeepingPlayerData;
    [Inject]
    private PlayerStateData playerStateData;
    [Inject]
    private PlayerLevelProgressSystem playerLevelProgressSystem;

    [Inject]
    private Fentaza.Dreamscapes.GlobalSignal.BoosterRewardedAdsSelectedSignal rvSelectedSignal;

    private bool hasPassedTimeInterval
    {
        get
        {
            // Example: a last ad at timestamp 1000, a current time of 1400 and an interval of 300
            // give 400 > 300, so the interval has passed; a gap of exactly 300 would not pass.
            return DateTimeUtility.GetUnixTimestampNow() - (double)playerStateData.lastLoadoutAds.Value > gameConfigGetter.GameConfig_LoadoutRewardedAds_GetOfferIntervalInSeconds().Value; 
        }
    }
    
    private bool hasPassedLoseInterval
    {
        get
        {
            return playerStateData.playerLoseStreakCount.Value >= gameConfigGetter.GameConfig_LoadoutRewardedAds_GetOfferIntervalInLoseCount().Value;
        }
    }

    public bool isAvailable
    {
        get 
        {
            if(!adsService.isRewardedAdsReady()) 
                return false;

            if(bookKeepingPlayerData.isUsingLoadoutAdsBonus.Value)
                return false;

            if(playerLevelProgressSystem.GetLevelValue() < gameConfigGetter.GameConfig_LoadoutRewardedAds_GetMinimumLevelRequirement().Value)
                return false;
                
            // Either interval is enough, so the offer is blocked only when neither the time gap
            // nor the lose count has been reached.
            if(!hasPassedTimeInterval && !hasPassedLoseInterval)
                return false;

            return true;
        }
    }

    private void OnEnable()
    {
        rvSelectedSignal.Listen(PlayRewardedAds);
    }

    private void OnDisable()
    {
        rvSelectedSignal.Unlisten(PlayRewardedAds);
    }

    private void PlayRewardedAds()
    {
        _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.WatchAds_Booster, default(ModalStruct));
    }
}
