/*
 * Records gameplay, economy, purchase, tutorial, ad, cutscene, offer, click, announcement,
 * dialogue and loading events for analytics. Initialize first sends a user identifier event and
 * then subscribes one handler per signal; Dispose unsubscribes them. Each handler copies the
 * signal payload into one of the bookkeeping objects and then calls the matching AnalyticsService
 * trigger. Several handlers filter their input: zero coin amounts are dropped, and non-system IAP
 * offers are only logged right after a system offer. OnCoinUsed can itself fire the tutorial
 * signals that this class listens to.
 */
using System;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using UniRx;
using Dreamscapes.UI;

public class AnalyticsEventListener : IInitializable, IDisposable
{
    [Inject]
    AnalyticsService analyticsService;

    [Inject] CoinGetSignal coinGetSignal;
    [Inject] CoinUseSignal coinUseSignal;
    [Inject] ShovelUsedSignal shovelUsedSignal;
    [Inject] ShovelBoughtSignal shovelBoughtSignal;

    [Inject] IAPWindowOpenedSignal iapWindowOpenedSignal;

    [Inject] TutorialStartSignal tutorialStartSignal;
    [Inject] TutorialFinishedSignal tutorialFinishedSignal;

    [Inject] IncentAdsShowSignal incentAdsShowSignal;
    [Inject] ForceAdsShowSignal forceAdsShowSignal;

    [Inject] IntroCutsceneBeginSignal introCutsceneBeginSignal;
    [Inject] IntroCutsceneFinishedSignal introCutsceneFinishedSignal;

    [Inject] RefillLiveSignal refillLiveSignal;
    [Inject] IAPOfferSignal iapOfferSignal;
    [Inject] ClickLogSignal clickLogSignal;
    [Inject] ClaimDailyRewardSignal claimDailyRewardSignal;
    [Inject] AnnouncementStartSignal announcementStartSignal;
    [Inject] AnnouncementClickedSignal announcementClickedSignal;
    [Inject] IAPSuccessSignal iapSuccessSignal;
    [Inject] FirstDialogueStartSignal firstDialogueStartSignal;

    [Inject] InitialLoadingStartSignal initialLoadingStartSignal;
    [Inject] InitialLoadingFinishSignal initialLoadingFinishSignal;
    [Inject] SplashPlayButtonClickedSignal splashPlayButtonClickedSignal;

    /// <summary>
    /// The same bookkeeping types, tutorial and misc, are also injected into
    /// AnalyticsDecorationEventListener, and its handlers write to them too.
    /// </summary>
    [Inject] BookKeepingPlayerData bookKeepingPlayerData;
    [Inject] BookKeepingTutorialData bookKeepingTutorialData;
    [Inject] BookKeepingIAPData bookKeepingIAPData;
    [Inject] BookKeepingAdsData bookKeepingAdsData;
    [Inject] BookKeepingMiscData bookKeepingMiscData;

    #region IInitializable implementation
    public void Initialize()
    {
        // Sent before any subscription, so it comes before every event raised by this listener's
        // handlers.
        analyticsService.Trigger_UserIdentifier();

        coinGetSignal.Listen(OnCoinGet);
        coinUseSignal.Listen(OnCoinUsed);
        shovelUsedSignal.Listen(OnShovelUsed);
        shovelBoughtSignal.Listen(OnShovelBought);

        iapWindowOpenedSignal.Listen(OnIAPWindowOpened);
        iapSuccessSignal.Listen(OnIAPSuccess);

        tutorialStartSignal.Listen(OnTutorialStart);
        tutorialFinishedSignal.Listen(OnTutorialFinished);

        incentAdsShowSignal.Listen(OnIncentAdsShown);
        forceAdsShowSignal.Listen(OnForceAdsShown);

        introCutsceneBeginSignal.Listen(OnIntroCutsceneBegin);
        introCutsceneFinishedSignal.Listen(OnIntroCutsceneFinished);

        refillLiveSignal.Listen(OnRefillLive);
        iapOfferSignal.Listen(OnIAPOffer);
        clickLogSignal.Listen(OnClickLog);
        claimDailyRewardSignal.Listen(OnClaimDailyReward);
        announcementStartSignal.Listen(OnAnnouncementStart);
        announcementClickedSignal.Listen(OnAnnouncementClicked);

        firstDialogueStartSignal.Listen(OnFirstDialogueStart);

        initialLoadingStartSignal.Listen(OnInitialLoadingStart);
        initialLoadingFinishSignal.Listen(OnInitialLoadingFinish);
        splashPlayButtonClickedSignal.Listen(OnSplashPlayButtonClicked);
    }
    #endregion

    #region IDisposable implementation
    public void Dispose()
    {
        // If any Unlisten throws, the exception message is logged and the remaining Unlisten calls
        // after it are skipped.
        try
        {
            coinGetSignal.Unlisten(OnCoinGet);
            coinUseSignal.Unlisten(OnCoinUsed);
            shovelUsedSignal.Unlisten(OnShovelUsed);
            shovelBoughtSignal.Unlisten(OnShovelBought);

            iapWindowOpenedSignal.Unlisten(OnIAPWindowOpened);
            iapSuccessSignal.Unlisten(OnIAPSuccess);

            tutorialStartSignal.Unlisten(OnTutorialStart);
            tutorialFinishedSignal.Unlisten(OnTutorialFinished);

            incentAdsShowSignal.Unlisten(OnIncentAdsShown);
            forceAdsShowSignal.Unlisten(OnForceAdsShown);

            introCutsceneBeginSignal.Unlisten(OnIntroCutsceneBegin);
            introCutsceneFinishedSignal.Unlisten(OnIntroCutsceneFinished);

            refillLiveSignal.Unlisten(OnRefillLive);
            iapOfferSignal.Unlisten(OnIAPOffer);
            clickLogSignal.Unlisten(OnClickLog);
            claimDailyRewardSignal.Unlisten(OnClaimDailyReward);
            announcementStartSignal.Unlisten(OnAnnouncementStart);
            announcementClickedSignal.Unlisten(OnAnnouncementClicked);

            firstDialogueStartSignal.Unlisten(OnFirstDialogueStart);

            initialLoadingStartSignal.Unlisten(OnInitialLoadingStart);
            initialLoadingFinishSignal.Unlisten(OnInitialLoadingFinish);
            splashPlayButtonClickedSignal.Unlisten(OnSplashPlayButtonClicked);
        }
        catch(System.Exception e)
        {
            Debug.LogErrorFormat("Dispose Analytics Event Listener Exception: {0}", e.Message);
        }
    }
    #endregion

    void OnCoinGet(int coinGet, AnalyticsConst.CoinSource coinSource)
    {
        // Zero or negative amounts produce neither bookkeeping nor an event.
        if (coinGet <= 0)
            return;

        bookKeepingPlayerData.SetCoinGet(coinGet, coinSource);
        analyticsService.Trigger_CoinGet();
    }

    void OnCoinUsed(int coinUsed, AnalyticsConst.CoinUsageGoal usageGoal)
    {
        // A zero-cost ADD_MOVE counts as a free continue. It fires a tutorial start and a finish
        // with result YES under the id "FREE_CONTINUE", which reach this class's own
        // OnTutorialStart and OnTutorialFinished through their subscriptions.
        if (coinUsed == 0 && usageGoal == AnalyticsConst.CoinUsageGoal.ADD_MOVE)
        {
            tutorialStartSignal.Fire("FREE_CONTINUE");
            tutorialFinishedSignal.Fire("FREE_CONTINUE", AnalyticsConst.TutorialResult.YES);
        }

        // Any zero usage, including the free continue above, stops here. Unlike OnCoinGet,
        // negative values still pass through.
        if (coinUsed == 0)
            return;

        bookKeepingPlayerData.SetCoinUsed(coinUsed, usageGoal);
        analyticsService.Trigger_CoinUsage();
    }

    void OnShovelBought()
    {
        analyticsService.Trigger_ShovelBought();
    }

    void OnShovelUsed()
    {
        analyticsService.Trigger_ShovelUsed();
    }

    void OnIAPWindowOpened(AnalyticsConst.IAPSource iapSource)
    {
        // Only stores the source in IAP bookkeeping; no event is triggered here.
        bookKeepingIAPData.IAP_SetIAPSource(iapSource);
    }

    /// <summary>
    /// Each COIN prize is recorded and triggered separately. For example, a bundle with two coin
    /// prizes sends two CoinGet events with CoinSource.IAP, then one InAppPurchase event. The other
    /// listed prize types do nothing.
    /// </summary>
    void OnIAPSuccess(IAPPrizeData iapPrizeData)
    {
        int numOfIAPPrizes = iapPrizeData.iapPrizes.Length;
        for (int i = 0; i < numOfIAPPrizes; i++)
        {
            switch (iapPrizeData.iapPrizes[i].RewardType)
            {
                case IAPPrizeType.COIN:
                    bookKeepingPlayerData.SetCoinGet(iapPrizeData.iapPrizes[i].Amount, AnalyticsConst.CoinSource.IAP);
                    analyticsService.Trigger_CoinGet();
                    break;
                case IAPPrizeType.LIFE:
                    {
                        break;
                    }
                case IAPPrizeType.BOOSTER_SHOVEL:
                    {
                        break;
                    }
                case IAPPrizeType.BOOSTER_STRIPE_AREA:
                    {
                        break;
                    }
                case IAPPrizeType.BOOSTER_RAINBOW:
                    {
                        break;
                    }
                case IAPPrizeType.BOOSTER_DOUBLE_FLYING:
                    {
                        break;
                    }
            }
        }

        // The bundle id is stored after the prize loop and before the purchase trigger.
        bookKeepingIAPData.IAP_SetBundleId(iapPrizeData.productId);
        analyticsService.Trigger_InAppPurchase();
    }

    void OnTutorialStart(string tutorialStartId)
    {
        // Every start resets the result to NONE, except "FIRST_QUEST", which starts with YES.
        bookKeepingTutorialData.Tutorial_SetTutorialResult(AnalyticsConst.TutorialResult.NONE);

        if (tutorialStartId.Equals("FIRST_QUEST"))
        {
            bookKeepingTutorialData.Tutorial_SetTutorialResult(AnalyticsConst.TutorialResult.YES);
        }

        bookKeepingTutorialData.Tutorial_SetCurrentTutorialId(tutorialStartId);
        analyticsService.Trigger_TutorialStart();
    }

    void OnTutorialFinished(string tutorialFinishedId, AnalyticsConst.TutorialResult tutorialResult)
    {
        // Both the id and the result are stored before the trigger.
        bookKeepingTutorialData.Tutorial_SetFinishedTutorialId(tutorialFinishedId);
        bookKeepingTutorialData.Tutorial_SetTutorialResult(tutorialResult);
        analyticsService.Trigger_TutorialFinish();
    }

    void OnIncentAdsShown(int coinGet)
    {
        // The amount is stored as given, including zero.
        bookKeepingAdsData.incentAds_coinGet = coinGet;
        analyticsService.Trigger_IncentAds();
    }

    void OnForceAdsShown()
    {
        analyticsService.Trigger_ForcedAds();
    }

    void OnIntroCutsceneBegin()
    {
        analyticsService.Trigger_FirstCutSceneStart();
    }

    void OnIntroCutsceneFinished()
    {
        analyticsService.Trigger_FirstCutSceneEnd();
    }

    void OnRefillLive()
    {
        // Each refill is recorded as exactly one life added.
        bookKeepingPlayerData.refillLive_liveAdd = 1;
        analyticsService.Trigger_RefillLive();
    }

    /// <summary>
    /// The systemOffer flag gates non-system offers. A SYSTEM offer sets the flag and is logged.
    /// Any other type is logged only while the flag is set, and logging it clears the flag. Trace:
    /// SYSTEM, then other, then other gives two events, because the second other returns early.
    /// Each repeated SYSTEM offer is logged.
    /// </summary>
    void OnIAPOffer(IAPOfferData iapOfferData)
    {
        if (iapOfferData.iapOfferType == AnalyticsConst.IAPOfferType.SYSTEM)
        {
            bookKeepingIAPData.systemOffer = true;
        }
        else
        {
            if (!bookKeepingIAPData.systemOffer)
            {
                return;
            }
            else
            {
                bookKeepingIAPData.systemOffer = false;
            }
        }

        bookKeepingIAPData.iapOffer_iapOfferType = iapOfferData.iapOfferType;
        bookKeepingIAPData.iapOffer_bundleID = iapOfferData.bundleId;
        bookKeepingIAPData.iapOffer_scheduleID = iapOfferData.scheduleId;
        analyticsService.Trigger_IAPOffer();
    }

    /// <summary>
    /// ClickLogSignal is fired, among other places, by
    /// AnalyticsDecorationEventListener.HandleChangeActiveState; the page id and source are stored
    /// before the trigger.
    /// </summary>
    void OnClickLog(ClickLogData clickLogData)
    {
        bookKeepingMiscData.clickLog_pageId = clickLogData.pageId;
        bookKeepingMiscData.clickLog_source = clickLogData.source;
        analyticsService.Trigger_ClickLog();
    }

    /// <summary>
    /// The announcement, first-dialogue and daily-reward handlers below carry no payload and map
    /// straight to their triggers.
    /// </summary>
    void OnAnnouncementStart()
    {
        analyticsService.Trigger_AnnouncementStart();
    }

    void OnAnnouncementClicked()
    {
        analyticsService.Trigger_AnnouncementClicked();
    }

    void OnFirstDialogueStart()
    {
        analyticsService.Trigger_FirstDialogueStart();
    }

    void OnClaimDailyReward()
    {
        analyticsService.Trigger_DailyRewards();
    }

    /// <summary>
    /// The loading start and finish events and the splash button event only call their triggers and
    /// store no bookkeeping data.
    /// </summary>
    void OnInitialLoadingStart()
    {
        analyticsService.Trigger_InitialLoadingStart();
    }

    void OnInitialLoadingFinish()
    {
        analyticsService.Trigger_InitialLoadingFinish();
    }

    void OnSplashPlayButtonClicked()
    {
        analyticsService.Trigger_SplashPlayButton();
    }

}
