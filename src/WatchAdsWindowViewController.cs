/*
 * Drives the watch-ads window. It mirrors the shared reward type into the view, and on OK it plays
 * a rewarded video and grants coins or lives. The reward type lives in bookKeepingAdsData and is
 * read again inside the ad callback, so the grant matches the type set at that moment. Screen
 * changes go through uiEvent as pushes and pops: a blocker is pushed before the ad and popped when
 * the callback returns. Event hookups and the subscription are paired between OnEnable and
 * OnDisable.
 */
using UnityEngine;
using UniRx;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using Fentaza.Dreamscapes.UI;

[RequireComponent(typeof(WatchAdsWindowView))]
public class WatchAdsWindowViewController : MonoBehaviour
{
  private WatchAdsWindowView _watchAdsWindowView;

  [Inject]
  private RewardSpriteData rewardSpriteData;
  [Inject]
  private AdsMainMenuSystem _adsMainMenuSystem;
  [Inject]
  private GameConfigGetter gameConfigGetter;
  [Inject]
  private PlayerStateDataMutator playerStateDataMutator;
  [Inject]
  private BookKeepingRewardData bookKeepingRewardData;
  [Inject]
  private BookKeepingAdsData bookKeepingAdsData;
  [Inject]
  private GetRewardSignal rewardSignal;
  [Inject]
  private UIEvent uiEvent;

  private CompositeDisposable disposables;

  private const string strReward = "Rewards";

  private void Awake()
  {
    _watchAdsWindowView = GetComponent<WatchAdsWindowView>();

    // This is created once in Awake and only cleared in OnDisable, so it can take a new
    // subscription on every OnEnable.
    disposables = new CompositeDisposable();
  }

  private void OnEnable()
  {
    _watchAdsWindowView.onButtonCloseClicked += HandleOnButtonCloseClicked;
    _watchAdsWindowView.onButtonOKClicked += HandleOnButtonOKClicked;
    _watchAdsWindowView.onButtonCancelClicked += HandleOnButtonCancelClicked;

    // Keeps the view's coin or heart graphics in step with the shared reward type while the window
    // is enabled.
    bookKeepingAdsData.incentAds_currentRewardType.Subscribe((rewardType) =>
    {
      SetRewardType(rewardType);
    })
    .AddTo(disposables);
  }

  private void OnDisable()
  {
    _watchAdsWindowView.onButtonCloseClicked -= HandleOnButtonCloseClicked;
    _watchAdsWindowView.onButtonOKClicked -= HandleOnButtonOKClicked;
    _watchAdsWindowView.onButtonCancelClicked -= HandleOnButtonCancelClicked;

    disposables.Clear();
  }

  private void HandleOnButtonCloseClicked()
  {
    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());
  }

  private void HandleOnButtonOKClicked()
  {
    // The source is only passed along with the ad request. Prize types other than coin and life
    // keep this default, but canShowAds stays false for them, so no ad is shown.
    AnalyticsConst.IncentAdsSource incentAdsSource = AnalyticsConst.IncentAdsSource.COIN_WIDGET;
    var canShowAds = false;

    if (bookKeepingAdsData.incentAds_currentRewardType.Value == IAPPrizeType.COIN)
    {
      incentAdsSource = AnalyticsConst.IncentAdsSource.COIN_WIDGET;
      canShowAds = _adsMainMenuSystem.CheckShowAds;
    }
    else if (bookKeepingAdsData.incentAds_currentRewardType.Value == IAPPrizeType.LIFE)
    {
      incentAdsSource = AnalyticsConst.IncentAdsSource.LIFE_WIDGET;
      canShowAds = _adsMainMenuSystem.CheckShowAdsLife;
    }

    if (canShowAds)
    {
      //blocker modal 
      uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.Transition_BlockerModal, new ModalStruct());

      _adsMainMenuSystem.ShowRewardedAds((isSuccess, isSkipped) =>
        {
          // The blocker is popped first for every outcome: success, skip or failure.
          uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());

          if (isSuccess)
          {
            var amt = 0;

            if (bookKeepingAdsData.incentAds_currentRewardType.Value == IAPPrizeType.COIN)
            {
              // Coins are a random amount per video, while lives come from a config value cast to
              // int; either amount is then passed to the reward view data.
              amt = bookKeepingAdsData.GetRandomCoinRewardedVideo();
              playerStateDataMutator.AddCoin(amt, AnalyticsConst.CoinSource.INCENTIVE_VIDEO);
            }
            else if (bookKeepingAdsData.incentAds_currentRewardType.Value == IAPPrizeType.LIFE)
            {
              amt = (int)gameConfigGetter.GameConfig_Ads_GetLifePerVideoAds().Value;
              playerStateDataMutator.AddLife(amt);
              playerStateDataMutator.SetValidWatchAdsLifeTimeToNow();
            }

            // After the grant, the reward popup is filled in, a second state is popped beneath the
            // blocker, and the reward state is pushed.
            bookKeepingRewardData.SetRewardTitle(strReward);
            bookKeepingRewardData.SetRewardViewData(rewardSpriteData.GetRewardViewData(bookKeepingAdsData.incentAds_currentRewardType.Value, amt));

            //show reward
            uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());
            uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MainMenu_Reward, new ModalStruct());

            //tell widget that reward is claimed
            rewardSignal.Fire();
          }
          else if (isSkipped)
          {
            OnAdsSkipped();
          }
          else
          {
            uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());
            // An outcome that is neither success nor skip also pops that second state and shows
            // the ad-failed notice; a skip only pops the blocker.
            uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.Modal, new ModalStruct("notif-ads-failed"));
          }
        }, incentAdsSource);
    }
    else
    {
      // When no ad can be shown, only the life case informs the player, with the lives-full
      // notice; the coin case shows nothing.
      if (bookKeepingAdsData.incentAds_currentRewardType.Value == IAPPrizeType.LIFE)
      {
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.Modal, new ModalStruct("notif-ads-life-full"));
      }
      
    }
  }

  private void OnAdsSkipped()
  {
    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());
  }

  private void HandleOnButtonCancelClicked()
  {
    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());
  }

  public void SetRewardType(IAPPrizeType rewardType)
  {
    _watchAdsWindowView.SetRewardType(rewardType);
  }
}
