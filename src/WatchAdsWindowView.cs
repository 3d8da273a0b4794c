/*
 * Relays the watch-ads window's close, OK and cancel clicks as C# events, and shows either the
 * coin or the heart graphics for the current reward. Button listeners are attached in OnEnable and
 * removed in OnDisable, so re-enabling the window never adds a second listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Fentaza.Dreamscapes;

public class WatchAdsWindowView : MonoBehaviour, IResetAble
{
  public event Action onButtonCloseClicked;

  public event Action onButtonOKClicked;

  public event Action onButtonCancelClicked;

  [Header("Coin")]
  public GameObject iconCoin;
  public GameObject textCoin;

  [Header("Heart")]
  public GameObject iconHeart;
  public GameObject textHeart;

  public Button buttonClose;

  public Button buttonOK;

  public Button buttonCancel;

  public void Reset()
  {
  }

  private void OnEnable()
  {
    buttonClose.onClick.AddListener(HandleOnButtonCloseClicked);
    buttonOK.onClick.AddListener(HandleOnButtonOKClicked);
    buttonCancel.onClick.AddListener(HandleOnButtonCancelClicked);
  }

  private void OnDisable()
  {
    buttonClose.onClick.RemoveListener(HandleOnButtonCloseClicked);
    buttonOK.onClick.RemoveListener(HandleOnButtonOKClicked);
    buttonCancel.onClick.RemoveListener(HandleOnButtonCancelClicked);
  }

  private void HandleOnButtonCloseClicked()
  {
    // The null check skips raising the event when nobody has subscribed; the other two handlers
    // follow the same pattern.
    if (onButtonCloseClicked != null)
    {
      onButtonCloseClicked();
    }
  }

  private void HandleOnButtonOKClicked()
  {
    if (onButtonOKClicked != null)
    {
      onButtonOKClicked();
    }
  }

  private void HandleOnButtonCancelClicked()
  {
    if (onButtonCancelClicked != null)
    {
      onButtonCancelClicked();
    }
  }

  public void SetRewardType(IAPPrizeType rewardType)
  {
    // Each pair of objects is shown only for its own type, so any other prize type hides both the
    // coin and the heart graphics.
    iconCoin.SetActive(rewardType == IAPPrizeType.COIN);
    textCoin.SetActive(rewardType == IAPPrizeType.COIN);

    iconHeart.SetActive(rewardType == IAPPrizeType.LIFE);
    textHeart.SetActive(rewardType == IAPPrizeType.LIFE);
  }
}
