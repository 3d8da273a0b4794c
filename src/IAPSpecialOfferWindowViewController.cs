using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;

/// <summary>
/// The special offer window (EnumState.IAP_SpecialOffer): the current offer of BookKeepingLoadData, a level
/// offer of the local schedule or an online offer of an announcement, with its prizes, store price and time
/// left. A level offer sells the package of the local offer asset that names its product; an online offer
/// sells its own rewards. A bought offer counts towards its transaction limit and its prizes show in the
/// reward window; a failed purchase shows the "IAP failed" notice.
/// </summary>
public class IAPSpecialOfferWindowViewController : MonoBehaviour
{
  [Inject]
  private DiContainer _container;
  [Inject]
  private BookKeepingLoadData bookKeepingLoadData;
  [Inject]
  private BookKeepingRewardData bookKeepingRewardData;
  [Inject]
  private PlayerIAPDataMutator playerIAPDataMutator;
  [Inject]
  private RewardSpriteData rewardSpriteData;
  [Inject]
  private IAPService _iapService;
  [Inject]
  private UIEvent uiEvent;

  public List<IAPLocalOfferData> localOfferDatas = new List<IAPLocalOfferData>();

  public Text textTitle;
  public Text textPrice;
  public Text textTimer;
  public Image imageBanner;
  public Transform rewardElementParent;
  public GameObject rewardElementPrefab;
  public Button buttonBuy;
  public Button buttonClose;

  private UIWindowBehaviour windowBehaviour;
  private IAPScheduleData offer;
  private IAPPrizeData package;
  private CompositeDisposable disposables = new CompositeDisposable();

  private void Awake()
  {
    windowBehaviour = GetComponent<UIWindowBehaviour>();
  }

  private void OnEnable()
  {
    buttonBuy.onClick.AddListener(Buy);
    buttonClose.onClick.AddListener(Close);
    windowBehaviour.OnWindowActive_Evt += Refresh;
    // The main menu's queue applies the next offer once the window shows again: the shown window follows it.
    bookKeepingLoadData.currentIAPOffer.Where(x => windowBehaviour.IsShown).Subscribe(x => Refresh()).AddTo(disposables);
  }

  private void OnDisable()
  {
    buttonBuy.onClick.RemoveListener(Buy);
    buttonClose.onClick.RemoveListener(Close);
    windowBehaviour.OnWindowActive_Evt -= Refresh;
    disposables.Clear();
  }

  private void Update()
  {
    if (offer != null && windowBehaviour.IsShown)
    {
      textTimer.text = DateTimeUtility.ToTimeString(playerIAPDataMutator.IAPLevelSchedule_GetRemainingTimeSpan(offer));
    }
  }

  private void Refresh()
  {
    offer = bookKeepingLoadData.currentIAPOffer.Value;
    package = null;
    rewardElementParent.DestroyChildren();
    if (offer == null)
    {
      return;
    }

    string productId = bookKeepingLoadData.GetCurrentIAPOfferBundleId();
    var online = offer as IAPScheduleOnlineData;
    if (online != null)
    {
      package = new IAPPrizeData
      {
        productId = productId,
        iapPrizes = online.actionData.rewards.Select(x => new IAPPrize { RewardType = x.RewardType, Amount = x.Amount }).ToArray(),
      };
      imageBanner.sprite = null;
    }
    else
    {
      IAPLocalOfferData localOffer = localOfferDatas.Find(x => x.referredBundleId == productId);
      package = localOffer != null ? localOffer.iapPrizeData : null;
      imageBanner.sprite = localOffer != null && localOffer.iapOfferBannerSprite != null ? localOffer.iapOfferBannerSprite : offer.Sprite;
    }

    textTitle.text = LocalizationWrapper.GetIAPTitleTranslation(productId);
    textPrice.text = string.Empty;
    _iapService.GetLocalizedPrice(productId).Subscribe(price => textPrice.text = price.LocalPrice, error => textPrice.text = string.Empty);

    if (package == null)
    {
      Debug.LogError("IAP Special Offer: no package for " + productId);
      return;
    }

    foreach (IRewardViewData reward in rewardSpriteData.ConvertRewardsToRewardViewDatas(package.iapPrizes.ToList<IRewardData>()))
    {
      _container.InstantiatePrefab(rewardElementPrefab, rewardElementParent).GetComponent<DayCompleteRewardViewController>().SetReward(reward);
    }
  }

  private void Buy()
  {
    if (package == null || !playerIAPDataMutator.IsIAPScheduleValid(offer))
    {
      return;
    }

    IAPPrizeData bought = package;
    uiEvent.ShowModal(EnumState.Transition_BlockerModal);
    _iapService.Purchase(bought, offer).Subscribe(result =>
    {
      uiEvent.CloseModal();

      if (result.IsSuccess)
      {
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());
        bookKeepingRewardData.SetRewardTitle(SOLLERIOConstants.RewardTitle.ThankYouForYourPurchase);
        bookKeepingRewardData.SetRewardViewData(rewardSpriteData.ConvertRewardsToRewardViewDatas(bought.iapPrizes.ToList<IRewardData>()));
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MainMenu_Reward);
      }
      else if (!result.IsCancelled)
      {
        Debug.LogWarning(result.Error.Message);
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.Modal, new ModalStruct("notif-IAP-failed"));
      }
    });
  }

  private void Close()
  {
    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());
  }
}
