/*
 * Controls one ads widget. A click stores this widget's reward type as the shared current type and
 * pushes the watch-ads state. When the incentive-ads signal fires, the widget destroys itself if
 * the shared type still equals its own, so the widget whose type was just watched disappears.
 * SetRewardType sets the type offered; until it is called, the field holds the enum default.
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using Fentaza.Dreamscapes.UI;

[RequireComponent(typeof(WidgetAdsLayoutElementView))]
public class WidgetAdsLayoutElementViewController : MonoBehaviour
{
  [Inject]
  private IncentAdsShowSignal incentAdsShowSignal;
  [Inject]
  private BookKeepingAdsData bookKeepingAdsData;
  [Inject]
  private UIEvent uiEvent;

  private WidgetAdsLayoutElementView _widgetAdsLayoutElementView;
  private IAPPrizeType rewardType;

  private void Awake()
  {
    _widgetAdsLayoutElementView = GetComponent<WidgetAdsLayoutElementView>();
  }

  private void OnEnable()
  {
    _widgetAdsLayoutElementView.OnWidgetButtonClicked += HandleOnWidgetButtonClicked;
    incentAdsShowSignal.Listen(HandleIncentAdsShown);
  }

  private void OnDisable()
  {
    _widgetAdsLayoutElementView.OnWidgetButtonClicked -= HandleOnWidgetButtonClicked;
    incentAdsShowSignal.Unlisten(HandleIncentAdsShown);
  }

  private void HandleOnWidgetButtonClicked()
  {
    bookKeepingAdsData.incentAds_currentRewardType.Value = rewardType;
    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.WatchAds, new ModalStruct());
  }

  private void HandleIncentAdsShown(int rewardAmount)
  {
    // Only the type is compared; the amount passed with the signal is not used.
    if (bookKeepingAdsData.incentAds_currentRewardType.Value == rewardType)
    {
      OnFinishedAds();
    }
  }

  public void SetRewardType(IAPPrizeType rewardType)
  {
    this.rewardType = rewardType;
    _widgetAdsLayoutElementView.SetRewardType(rewardType);
  }

  private void OnFinishedAds()
  {
    Destroy(gameObject);
  }
}
