/*
 * Controls one main-menu widget: it stores the view-model data, runs a countdown for timed
 * widgets, acts on clicks, and destroys its own game object once the widget is used up. A click on
 * a reward widget claims the reward in place, while a click on a local or special offer stores
 * that offer and pushes the offer screen. After each purchase, the controller rechecks its offer
 * and removes itself if the date is no longer valid or the buy count is used up. Both handlers do
 * nothing until SetWidgetViewModelData has supplied data.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UniRx;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using Fentaza.Dreamscapes.UI;

[RequireComponent(typeof(WidgetLayoutElementView))]
public class WidgetLayoutElementViewController : MonoBehaviour
{
  [Inject]
  private PlayerIAPDataMutator playerIAPDataMutator;

  [Inject]
  protected BookKeepingLoadData bookKeepingLoadData;
  [Inject]
  private BookKeepingRewardData bookKeepingRewardData;
  [Inject]
  private RewardSpriteData rewardSpriteData;
  [Inject]
  protected UIEvent _uiEvent;
  [Inject]
  private IAPService _iapService;
  [Inject]
  private ICloudSaveService cloudSaveService;

  [Inject]
  private RewardClaimerSystem rewardClaimer;
  [Inject]
  private PlayerDataManager playerDataManager;

  [Inject]
  private GetRewardSignal rewardSignal;
  [Inject]
  private ClaimDailyRewardSignal claimDailyRewardSignal;
  [Inject]
  private IAPSuccessSignal iapSuccessSignal;

  protected IWidgetLayoutElementView widgetLayoutElementView;
  protected WidgetViewModelData widgetViewModelData;

  private const string strReward = "Rewards";

  private IEnumerator coroutineTimer = null;

  private void Awake()
  {
    // The view is fetched through the interface, so any component implementing it can back this
    // controller.
    widgetLayoutElementView = GetComponent<IWidgetLayoutElementView>();
  }

  protected virtual void OnEnable()
  {
    widgetLayoutElementView.OnWidgetButtonClicked += WidgetLayoutElementView_OnWidgetButtonClicked;
    iapSuccessSignal.Listen(HandleOnIAPSuccess);
  }

  protected virtual void OnDisable()
  {
    widgetLayoutElementView.OnWidgetButtonClicked -= WidgetLayoutElementView_OnWidgetButtonClicked;
    iapSuccessSignal.Unlisten(HandleOnIAPSuccess);
  }

  private void OnDestroy()
  {
    StopTimerCoroutine();
  }

  private void HandleOnIAPSuccess(IAPPrizeData iapPrize)
  {
    // Widgets without data (the daily deal widget) have no offer.
    if (widgetViewModelData == null)
    {
      return;
    }

    // Only the two offer types produce schedule data; reward widgets leave it null and are
    // unaffected by purchases.
    var iapData = default(IAPScheduleData);

    switch (widgetViewModelData.widgetType)
    {
      case WidgetType.LOCAL_OFFER:
        iapData = ((LocalOfferWidgetViewModelData)widgetViewModelData).iapScheduleData as IAPScheduleData;
        break;
      case WidgetType.SPECIAL_OFFER:
        iapData = ((SpecialOfferWidgetViewModelData)widgetViewModelData).iapScheduleOnlineData as IAPScheduleData;
        break;
    }

    if (iapData != null)
    {
      var isIAPChecked = playerIAPDataMutator.IAPLevelSchedule_IsIAPDateStillValid(iapData);
      var isBuyIAPValid = playerIAPDataMutator.IsBuyIAPCountValid(iapData);
      
      if (!isIAPChecked || !isBuyIAPValid)
      {
        OnFinish();
      }
    }
  }

  private void StopTimerCoroutine()
  {
    if (coroutineTimer != null)
    {
      StopCoroutine(coroutineTimer);
      coroutineTimer = null;
    }
  }

  protected virtual void WidgetLayoutElementView_OnWidgetButtonClicked()
  {
    if (widgetViewModelData != null)
    {
      if (widgetViewModelData.widgetType == WidgetType.REWARD)
      {
        //claim reward
        if (!playerIAPDataMutator.IsRewardClaimed(widgetViewModelData.ID))
        {
          var rewardData = (RewardWidgetViewModelData)widgetViewModelData;

          // set reward to popup
          // show popup
          bookKeepingRewardData.SetRewardTitle(strReward);
          bookKeepingRewardData.SetRewardViewData(rewardSpriteData.ConvertRewardDataToRewardViewData(rewardData.rewardModel));
          bookKeepingRewardData.dailyRewardId = widgetViewModelData.ID;

          _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MainMenu_Reward, new ModalStruct());

          // Order: the popup data is set and shown first. The widget is then dropped from the load
          // list, the rewards are granted and the ID is marked claimed. Finally the signals fire
          // and the widget is destroyed.
          bookKeepingLoadData.widgetGetRewardList.Remove(widgetViewModelData);
          rewardClaimer.ClaimRewardList(rewardData.rewardModel.ToList<IRewardData>());
          playerIAPDataMutator.ClaimReward(widgetViewModelData.ID);

          //tell UI to refresh
          rewardSignal.Fire();
          claimDailyRewardSignal.Fire();
          OnFinish();
        }
      }
      else if (widgetViewModelData.widgetType == WidgetType.LOCAL_OFFER)
      {
        var localData = (LocalOfferWidgetViewModelData)widgetViewModelData;
        bookKeepingLoadData.SetCurrentIapOffer(localData.iapScheduleData);
        _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.IAP_SpecialOffer, new ModalStruct());
      }
      else if (widgetViewModelData.widgetType == WidgetType.SPECIAL_OFFER)
      {


        var specialData = (SpecialOfferWidgetViewModelData)widgetViewModelData;
        bookKeepingLoadData.SetCurrentIapOffer(specialData.iapScheduleOnlineData);
        _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.IAP_SpecialOffer, new ModalStruct());
      }
    }
  }

  public void SetWidgetViewModelData(WidgetViewModelData data)
  {
    widgetViewModelData = data;

    // Stopping the earlier countdown keeps repeated calls from leaving two timers updating the
    // same widget.
    StopTimerCoroutine();

    if (data.timeBased)
    {
      coroutineTimer = RefreshText();
      // The countdown runs as a micro coroutine on UniRx's MainThreadDispatcher, which steps it
      // once per frame on each yield null.
      MainThreadDispatcher.StartUpdateMicroCoroutine(coroutineTimer);
    }
    else
    {
      // Untimed widgets get the text once, and a passed end date shows as zero.
      widgetLayoutElementView.SetTimerText(data.GetRemainingTime(DateTime.UtcNow));
    }

    widgetLayoutElementView.SetWidgetViewModelData(data);
  }

  private IEnumerator RefreshText()
  {
    var remainingTime = TimeSpan.FromSeconds(0.0);
    // The body always runs at least once, and the loop ends on the first frame when the end date
    // is behind now. For example, an end date 90 s ahead refreshes the text every frame for about
    // 90 s and then calls OnFinish.
    do
    {
      var now = System.DateTime.UtcNow;
      remainingTime = widgetViewModelData.endDate.Subtract(now);
      widgetLayoutElementView.SetTimerText(widgetViewModelData.GetRemainingTime(System.DateTime.UtcNow));
      yield return null;
    } while (remainingTime.TotalSeconds >= 0);

    //widget expired
    OnFinish();
  }

  private void OnFinish()
  {
    // Unity's overloaded equality makes a destroyed component compare equal to null, so a late
    // call after destruction does nothing.
    if (this != null && gameObject != null)
    {
      StopTimerCoroutine();
      Destroy(gameObject);
    }
  }
}
