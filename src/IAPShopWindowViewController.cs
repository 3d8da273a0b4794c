using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Fentaza.IAP;

/// <summary>
/// The coin shop (EnumState.IAP_Shop): one item per standard and bundle package of the data holder, priced by the
/// store and rebuilt each time the window shows. Tapping an item buys its package: a bought package's prizes show
/// in the reward window, a failed purchase shows the "IAP failed" notice and grants nothing, a cancelled one
/// shows nothing.
/// </summary>
[RequireComponent(typeof(IAPShopWindowDataShowHolder))]
public class IAPShopWindowViewController : MonoBehaviour
{
  [Inject]
  private DiContainer _container;
  [Inject]
  private IAPService _iapService;
  [Inject]
  private RewardSpriteData rewardSpriteData;
  [Inject]
  private BookKeepingRewardData bookKeepingRewardData;
  [Inject]
  private UIEvent uiEvent;

  [Header("Items")]
  public GameObject standardItemPrefab;
  public Transform standardItemParent;
  public GameObject bundleItemPrefab;
  public Transform bundleItemParent;

  public Button buttonClose;

  private IAPShopWindowDataShowHolder dataShowHolder;
  private UIWindowBehaviour windowBehaviour;

  private void Awake()
  {
    dataShowHolder = GetComponent<IAPShopWindowDataShowHolder>();
    windowBehaviour = GetComponent<UIWindowBehaviour>();
  }

  private void OnEnable()
  {
    buttonClose.onClick.AddListener(HandleOnButtonCloseClicked);
    if (windowBehaviour != null)
    {
      windowBehaviour.OnWindowActive_Evt += Refresh;
    }
  }

  private void OnDisable()
  {
    buttonClose.onClick.RemoveListener(HandleOnButtonCloseClicked);
    if (windowBehaviour != null)
    {
      windowBehaviour.OnWindowActive_Evt -= Refresh;
    }
  }

  private void Refresh()
  {
    AddItems(dataShowHolder.standardPackageNormal, IAPPrizeDataType.STANDARD, standardItemPrefab, standardItemParent);
    AddItems(dataShowHolder.bundlePackageNormal, IAPPrizeDataType.BUNDLE, bundleItemPrefab, bundleItemParent);
  }

  private void AddItems(List<IAPPrizeData> packages, IAPPrizeDataType type, GameObject itemPrefab, Transform itemParent)
  {
    itemParent.DestroyChildren();
    foreach (IAPPrizeData package in packages)
    {
      var model = new IAPShopItemViewModel
      {
        IapID = package.productId,
        IapPrizes = package.iapPrizes,
        Type = type,
        Image = package.iapPrizes.Length > 0 ? rewardSpriteData.GetSprite(package.iapPrizes[0].RewardType) : null,
      };
      // Without a store price (the store not ready) the item shows no price; buying it then fails cleanly.
      _iapService.GetLocalizedPrice(package.productId).Subscribe(
        price => model.LocalPrice = price.LocalPrice,
        error => model.LocalPrice = string.Empty);

      GameObject item = _container.InstantiatePrefab(itemPrefab, itemParent);
      item.GetComponent<CoinShopViewController>().Setup(model);
      item.GetComponent<Button>().onClick.AddListener(() => Buy(package));
    }
  }

  private void Buy(IAPPrizeData package)
  {
    // The blocker covers the shop while the store answers, so a second tap starts no second purchase.
    uiEvent.ShowModal(EnumState.Transition_BlockerModal);

    _iapService.Purchase(package).Subscribe(result =>
    {
      uiEvent.CloseModal();

      if (result.IsSuccess)
      {
        // The prizes are already granted; the reward window only shows them.
        bookKeepingRewardData.SetRewardTitle(SOLLERIOConstants.RewardTitle.ThankYouForYourPurchase);
        bookKeepingRewardData.SetRewardViewData(rewardSpriteData.ConvertRewardsToRewardViewDatas(package.iapPrizes.ToList<IRewardData>()));
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.MainMenu_Reward);
      }
      else if (!result.IsCancelled)
      {
        Debug.LogWarning(result.Error.Message);
        uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.Modal, new ModalStruct("notif-IAP-failed"));
      }
    });
  }

  private void HandleOnButtonCloseClicked()
  {
    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, new ModalStruct());
  }
}
