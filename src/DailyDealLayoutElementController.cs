/*
 * Drives one entry in the daily-deal list. It shows the right panels, price or coin total and
 * reward icons for a DailyDealData, and runs the purchase flow when its button is pressed. SetData
 * must be called before the button does anything, because it stores the entry and renders it. A
 * purchase goes through a confirm modal and then DailyDealService. On success it spends the coins
 * and hands every reward to the claim system before opening the reward screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Fentaza.Dreamscapes;
using UI = Fentaza.Dreamscapes.UI;

public class DailyDealLayoutElementController : PrefabBasedMono
{
    [Inject] private DiContainer _container;
    [Inject] private Fentaza.Dreamscapes.RewardSpriteData rewardSpriteData;
    [Inject] private RewardClaimerSystem rewardClaimerSystem;
    [Inject] private Fentaza.Dreamscapes.BookKeepingRewardData bookKeepingRewardData;
    [Inject] private Fentaza.Dreamscapes.UI.UIEvent uiEvent;
    [Inject] private Fentaza.Dreamscapes.PlayerStateDataMutator playerStateDataMutator;
    [Inject] private DailyDealService dailyDealService;



    private DailyDealData _dailyDealData = null;

    [Header("General")]
    public Button buttonPurchase = null;
    public GameObject completeCheckpointObject = null;
    public GameObject buttonContainerObject = null;

    [Header("Free")]
    public Image iconFree = null;
    public Text textCoinReward = null;
    public GameObject freePanelObject = null;
    public GameObject freeContainerObject = null;
    public GameObject freeTextObject = null;

    [Header("Deal")]
    public Image iconDeal = null;
    public Text textCoinPrice = null;
    public GameObject dealPanelObject = null;
    public GameObject dealContainerObject = null;
    public GameObject dealTextObject = null;

    [Header("Hot")]
    public GameObject hotPanel = null;
    public GameObject hotBanner = null;

    [Header("Deal Layout Element")]
    public Transform dealLayoutElementContainer = null;
    public GameObject dealLayoutElementPrefab = null;

    public override void Reset ()
    {

    }

    private void OnEnable ()
    {
        // Paired with the removal in OnDisable so repeated enables do not stack listeners.
        buttonPurchase.onClick.AddListener (HandleButtonPurchasedClicked);
    }

    private void OnDisable ()
    {
        buttonPurchase.onClick.RemoveListener (HandleButtonPurchasedClicked);
    }

    private void HandleButtonPurchasedClicked()
    {
        // Nothing happens until SetData has supplied an entry, and bought entries are ignored.
        if (_dailyDealData == null)
        {
            return;
        }

        bool isPurchased = _dailyDealData.isPurchased;

        if (isPurchased)
        {
            return;
        }

        bool isFree = _dailyDealData.dealData.IsFree;

        bool canBuyStuff = true;

        int cost = _dailyDealData.dealData.coinCost;

        // Free deals skip the coin check; e.g. a cost of 120 with 100 coins fails and sends the
        // player to the shop instead.
        if (!isFree)
        {
            canBuyStuff = playerStateDataMutator.IsCoinEnough (cost);
        }

        if (!canBuyStuff)
        {
            uiEvent.TriggerChangeActiveState (UI.EnumButtonBehavior.GoToState, UI.EnumState.IAP_Shop);
        }
        else
        {
            // Disabled while the confirm modal is open so a second tap cannot start another
            // purchase; the failure, no and close paths turn it back on.
            this.buttonPurchase.interactable = false;

            UI.ModalStruct modalStruct = new UI.ModalStruct ("choice-general");
            modalStruct.onYesButtonClicked += () =>
            {
                // Blocks input while the server request runs.
                uiEvent.ShowModal (UI.EnumState.Transition_BlockerModal);

                // By the time either callback runs, the service has already stored the server's
                // response; on success the coins are spent locally only after that confirmation.
                dailyDealService.PurchaseDailyDeal (_dailyDealData.id, (res) =>
                {
                    // Success

                    playerStateDataMutator.UseCoin (cost, AnalyticsConst.CoinUsageGoal.COIN_DEAL);

                    // Grants rewards from the entry kept by SetData, not from the refreshed server
                    // copy.
                    this.ClaimReward ();
                }, (err) =>
                {
                    // Failure

                    uiEvent.TriggerChangeActiveState (UI.EnumButtonBehavior.GoToState, UI.EnumState.Modal,
                        new UI.ModalStruct ("notif-IAP-failed"));

                    // Re-enabled so the player can retry after the failure notice.
                    this.buttonPurchase.interactable = true;
                });
            };
            modalStruct.onNoButtonClicked += () =>
            {
                this.buttonPurchase.interactable = true;
            };
            modalStruct.onCloseButtonClicked += () =>
            {
                this.buttonPurchase.interactable = true;
            };

            uiEvent.TriggerChangeActiveState (UI.EnumButtonBehavior.GoToState, UI.EnumState.Modal,
                modalStruct);
        }
    }

    /// <summary>
    /// Shared filters for SetRewardData: the first keeps coin rewards and the second reads each
    /// amount.
    /// </summary>
    private static Predicate<GenericReward> is_coin = x => x.RewardType == Fentaza.Dreamscapes.IAPPrizeType.COIN;
    private static Func<GenericReward, int> get_amount = x => x.Amount;
    public void SetData (DailyDealData dailyDealData)
    {
        this._dailyDealData = dailyDealData;

        // Sets visibility first, then texts and reward views; both steps read the same entry.
        this.SetEnabledObject (dailyDealData);
        this.SetRewardData (dailyDealData);
    }

    /// <summary>
    /// Worked cases: free and not hot shows the free panel; paid and hot hides both plain panels
    /// but shows the paid price area with the hot panel and banner; a bought entry hides the button
    /// area and shows the checkmark.
    /// </summary>
    public void SetEnabledObject (DailyDealData dailyDealData)
    {
        bool isPurchased = dailyDealData.isPurchased;
        bool isFree = dailyDealData.dealData.IsFree;
        bool isHot = dailyDealData.dealData.isHot;

        // Free
        freePanelObject.SetActive (isFree && !isHot);
        freeContainerObject.SetActive (isFree);
        freeTextObject.SetActive (isFree);

        // Deal
        dealPanelObject.SetActive (!isHot && !isFree);
        dealContainerObject.SetActive (!isFree);
        dealTextObject.SetActive (!isFree);

        // Hot
        hotPanel.SetActive (isHot);
        hotBanner.SetActive (isHot);

        this.buttonPurchase.interactable = !isPurchased;

        buttonContainerObject.SetActive (!isPurchased);
        completeCheckpointObject.SetActive (isPurchased);
    }

    public void SetRewardData (DailyDealData dailyDealData)
    {
        bool isFree = dailyDealData.dealData.IsFree;

        if (isFree)
        {
            // Free deals show only the summed coin amount; e.g. rewards of 50 coins, 20 coins and
            // 5 gems show 70, and no coin rewards show 0.
            int finalCoinCount = 0;

            List<GenericReward> coinList = dailyDealData.dealData.dailyDealRewardList.ToList ().FindAll (is_coin);

            if (coinList != null && coinList.Count > 0)
            {
                finalCoinCount = coinList.Select (get_amount).Sum ();
            }

            textCoinReward.text = finalCoinCount.ToString();
        }
        else
        {
            textCoinPrice.text = dailyDealData.dealData.coinCost.ToString ();

            // deal
            if (dealLayoutElementContainer != null &&
                dealLayoutElementPrefab != null)
            {
                dealLayoutElementContainer.DestroyChildren (false);

                if (dailyDealData.dealData.dailyDealRewardList.Length > 0)
                {
                    List<IRewardViewData> rewardViewDataList = rewardSpriteData.ConvertRewardsToRewardViewDatas (dailyDealData.dealData.dailyDealRewardList.Cast<IRewardData> ().ToList ());

                    int rewardCount = rewardViewDataList.Count;

                    for (int i = 0; i < rewardCount; i++)
                    {
                        IRewardViewData rewardViewData = rewardViewDataList [i];

                        // Instantiated through the DI container so the view's injected fields are
                        // filled; the prefab must carry a DayCompleteRewardViewController.
                        GameObject giftViewObject = _container.InstantiatePrefab (dealLayoutElementPrefab, dealLayoutElementContainer);

                        DayCompleteRewardViewController dayCompleteRewardViewController = giftViewObject.GetComponent<DayCompleteRewardViewController>();

                        dayCompleteRewardViewController.SetReward (rewardViewData);
                    }
                }
            }
        }
    }

    public void SetSpriteIcon (DailyDealData dailyDealData, DailyDealSpriteData spriteData)
    {
        // Without sprite data, the prefab's current icons stay as they are.
        if (spriteData == null)
        {
            return;
        }

        bool isFree = dailyDealData.dealData.IsFree;
        bool isHot = dailyDealData.dealData.isHot;

        // The icon slot is picked by price and the sprite by the hot flag, so a free hot deal gets
        // spriteHot on iconFree.
        Image tImage = iconDeal;

        if (isFree)
        {
            tImage = iconFree;
        }

        Sprite tempSprite = spriteData.spriteNormal;

        if (isHot)
        {
            tempSprite = spriteData.spriteHot;
        }

        tImage.sprite = tempSprite;
    }

    /// <summary>
    /// Grants every reward in the entry, not only coins, then fills the reward screen's title and
    /// views before switching to it; SetData must have run.
    /// </summary>
    public void ClaimReward()
    {
        List<GenericReward> rewardList = _dailyDealData.dealData.dailyDealRewardList.ToList();

        rewardClaimerSystem.ClaimRewardList<GenericReward> (rewardList, null);

        bookKeepingRewardData.SetRewardTitle ("UI-new/reward/window/title");

        bookKeepingRewardData.SetRewardViewData (rewardSpriteData.ConvertRewardsToRewardViewDatas (rewardList.Cast<IRewardData>().ToList()));

        uiEvent.TriggerChangeActiveState (UI.EnumButtonBehavior.GoToState, UI.EnumState.MainMenu_Reward);
    }


}
