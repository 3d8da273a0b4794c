/*
 * Controls the rewarded-ad booster window. It listens to the view's button events and fills the
 * offered bonus with an add-moves amount from the game config. When the player accepts, it plays a
 * rewarded ad. A successful watch records the time of the ad and flags the loadout ad bonus for
 * use. It also fires an analytics signal and closes the window. Cancel and close just pop the UI
 * state.
 */
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using Fentaza.Dreamscapes.UI;
using Zenject;

[UnityEngine.RequireComponent(typeof(WatchAdsBoosterWindowView))]
public class WatchAdsBoosterWindowViewController : UnityEngine.MonoBehaviour
{
    [Inject]
    private BoosterRewardedAdsWatchSuccessfulSignal rvWatchSuccessfulSignal;
    
    [Inject]
    private UIEvent uiEvent;

    [Inject]
    private GameConfigGetter gameConfigGetter;
    [Inject]
    private PlayerStateDataMutator playerStateDataMutator;
    [Inject]
    private BookKeepingPlayerData bookKeepingPlayerData;
    [Inject]
    private AdsService adsService;
    [Inject]
    private AdsMainMenuSystem adsMainMenuSystem;

    private WatchAdsBoosterWindowView _view;

    private void Awake()
    {
        _view = GetComponent<WatchAdsBoosterWindowView>();
    }

    private void OnEnable()
    {
        _view.onButtonOkClicked += HandleOnButtonOkClicked;
        _view.onButtonCloseClicked += HandleOnButtonCloseClicked;
        _view.onButtonCancelClicked += HandleOnButtonCancelClicked;

        // The amount is read from config each time the window is enabled and cast to int, which
        // drops any fraction.
        _view.SetRewardType(WinStreakRewardType.ADD_MOVE, (int)gameConfigGetter.GameConfig_LoadoutRewardedAds_GetMoveAddedAmount().Value);
    }

    private void OnDisable()
    {
        _view.onButtonOkClicked -= HandleOnButtonOkClicked;
        _view.onButtonCloseClicked -= HandleOnButtonCloseClicked;
        _view.onButtonCancelClicked -= HandleOnButtonCancelClicked;
    }

    private void HandleOnButtonOkClicked()
    {
        // A blocker modal goes up before the ad starts, so the UI cannot be used while the ad
        // runs.
        uiEvent.ShowModal(EnumState.Transition_BlockerModal);
        // The callback has three outcomes: success grants the bonus and closes, a skip just
        // closes, and any other failure opens the ads-failed notification modal.
        adsMainMenuSystem.ShowRewardedAds((isSuccess, isSkipped) =>
        {
            if (isSuccess) //watch ads success, grant the reward, send analytics
            {
                UnityEngine.Debug.Log("Booster RV watch successful");
                //update the last loadout ads time
                playerStateDataMutator.SetLastLoadoutAdsTime(DateTimeUtility.GetUnixTimestampNow());

                //mark the need for ads watched reward/bonus (additional bonus)
                bookKeepingPlayerData.SetIsUsingLoadoutAdsBonus(true);
                //analytics
                rvWatchSuccessfulSignal.Fire(AnalyticsConst.BoosterRvRewardType.ADD_MOVES);
                //close this window
                uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState);
            }
            else
            {
                // A skipped ad closes the window without granting anything.
                if (isSkipped)
                {
                    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState);
                }
                else
                {
                    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.Modal, new ModalStruct("notif-ads-failed"));
                }
            }
        }, AnalyticsConst.IncentAdsSource.LOADOUT_BOOSTER);
    }

    private void HandleOnButtonCancelClicked()
    {
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState);
    }

    private void HandleOnButtonCloseClicked()
    {
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState);
    }
}
