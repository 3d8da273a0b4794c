/*
 * Button view for an ads widget. It relays clicks as an event, hooked up only while enabled, and
 * shows the life or coin graphic that matches the reward type; any other type hides both.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Fentaza.Dreamscapes;

public class WidgetAdsLayoutElementView : MonoBehaviour, IResetAble
{
  public event Action OnWidgetButtonClicked;

  public Button buttonWidgetAds;

  public GameObject widgetLife;

  public GameObject widgetCoin;

  public void Reset()
  {
  }

  private void OnEnable()
  {
    buttonWidgetAds.onClick.AddListener(HandleOnWidgetButtonClicked);
  }

  private void OnDisable()
  {
    buttonWidgetAds.onClick.RemoveListener(HandleOnWidgetButtonClicked);
  }

  private void HandleOnWidgetButtonClicked()
  {
    if (OnWidgetButtonClicked != null)
    {
      OnWidgetButtonClicked();
    }
  }

  public void SetRewardType(IAPPrizeType rewardType)
  {
    widgetLife.SetActive(rewardType == IAPPrizeType.LIFE);
    widgetCoin.SetActive(rewardType == IAPPrizeType.COIN);
  }
}
