/*
 * Runs the daily-reward claim flow. It gates the claim on player level, calls the server through
 * CotcDailyReward, stores the reply in BookKeepingDailyRewardData, grants the target day's rewards
 * and fires ClaimDailyRewardSignal. Initialize must run first, since it creates the
 * CotcDailyReward and hooks the login event that supplies the gamer. Calls made before login get
 * the wrapper's not-logged-in error.
 */
using System;
using System.IO;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using Fentaza.Dreamscapes.UI;
using UniRx;
using UnityEngine;
using Zenject;

public class DailyRewardService : IInitializable, IDisposable
{
    public const int DAILY_REWARD_SERVER_UTC_TIMESTAMP = -5;

    [Inject]
    private BookKeepingDailyRewardData bookKeepingDailyRewardData;

    [Inject]
    private RewardClaimerSystem rewardClaimer = null;

    [Inject]
    private ClaimDailyRewardSignal claimDailyRewardSignal = null;

    private CotcDailyReward cotcDailyReward;


    public void Initialize()
    {
        cotcDailyReward = new CotcDailyReward();

        Fentaza.Auth.Cotc.CotcService.OnLoggedIn += CotcService_OnLoggedIn;
    }

    public void Dispose()
    {
        Fentaza.Auth.Cotc.CotcService.OnLoggedIn -= CotcService_OnLoggedIn;
    }

    private void CotcService_OnLoggedIn(CotcSdk.Gamer gamer, bool isResumeSession)
    {
        cotcDailyReward.Init(gamer);
    }

    /// <summary>
    /// Wraps ClaimDailyReward as a cold observable: each subscription sends a new claim request,
    /// then emits one Unit and completes, or errors with the failure text. Disposing the
    /// subscription does not cancel a request already sent.
    /// </summary>
    public IObservable<Unit> ClaimDailyRewardStream()
    {
        return Observable.Create<Unit>(obs => {

            ClaimDailyReward(
                res => {
                    obs.OnNext(Unit.Default);
                    obs.OnCompleted();
                },
                err => {
                    if (Debug.isDebugBuild) Debug.LogError(err);

                    obs.OnError(new Exception(err));
                }
            );

            return Disposable.Empty;
        });
    }

    public void ClaimDailyReward(Action<string> onSuccess = null, Action<string> onError = null)
    {
        if(bookKeepingDailyRewardData.IsLevelValidForDailyReward)
        {
            cotcDailyReward.ClaimDailyReward(result =>
            {
                // The rewards below are read back from the just-parsed data, so the reply must be
                // stored first.
                bookKeepingDailyRewardData.SetDailyRewardDataFromJson(result);
                if (bookKeepingDailyRewardData.dailyRewardResultData.Value != null)
                {
                    var currentDayReward = bookKeepingDailyRewardData.dailyRewardResultData.Value.GetCurrentDayReward;
                    if(currentDayReward != null)
                    {
                        // Rewards are granted only when claimTarget points at a day. A reply with
                        // claimTarget -1 still reaches onSuccess but grants nothing and fires no
                        // signal.
                        rewardClaimer.ClaimRewardList<GenericReward>(currentDayReward.rewards);
                        claimDailyRewardSignal.Fire();
                    }
                }

                onSuccess.SafeInvokeCallback(result);
            }, onError);
        }
        else
        {
            // Below the level threshold the stored data is cleared, and the call still counts as a
            // success with an empty result, so the stream above emits too.
            bookKeepingDailyRewardData.SetDailyRewardDataFromJson(string.Empty);
            onSuccess.SafeInvokeCallback(string.Empty);
        }

    }

    /// <summary>
    /// Same flow as ClaimDailyReward, but asks the server to claim as of claimDate.
    /// </summary>
    public void CustomClaimDailyReward(DateTime claimDate, Action<string> onSuccess = null, Action<string> onError = null)
    {
        if (bookKeepingDailyRewardData.IsLevelValidForDailyReward)
        {
            cotcDailyReward.CustomClaimDailyReward(claimDate, result =>
            {
                bookKeepingDailyRewardData.SetDailyRewardDataFromJson(result);
                if (bookKeepingDailyRewardData.dailyRewardResultData.Value != null)
                {
                    var currentDayReward = bookKeepingDailyRewardData.dailyRewardResultData.Value.GetCurrentDayReward;
                    if (currentDayReward != null)
                    {
                        rewardClaimer.ClaimRewardList<GenericReward>(currentDayReward.rewards);
                        claimDailyRewardSignal.Fire();
                    }
                }

                onSuccess.SafeInvokeCallback(result);
            }, onError);
        }
        else
        {
            bookKeepingDailyRewardData.SetDailyRewardDataFromJson(string.Empty);
            onSuccess.SafeInvokeCallback(string.Empty);
        }

    }

    public void SaveDailyRewardData(Action<string> onSuccess = null, Action<string> onError = null)
    {
        // Uploads the last stored reply. After a below-level claim this is empty, and the call
        // fails without reaching the server.
        if(string.IsNullOrEmpty(bookKeepingDailyRewardData.currentJsonResult))
        {
            onError.SafeInvokeCallback("JSON Content is empty");
            return;
        }
        cotcDailyReward.SaveDailyRewardData(bookKeepingDailyRewardData.currentJsonResult, onSuccess, onError);
    }
}
