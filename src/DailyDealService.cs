/*
 * Connects the daily-deal server calls to the shared BookKeepingDailyDealData and drives its
 * countdown. On each login it re-initializes the CotcDailyDeal wrapper with the new session and
 * fetches deals. Every successful fetch or purchase response is stored in the bookkeeping object
 * before the caller's success callback runs. Tick subtracts real time from the remaining seconds
 * while a valid deal exists.
 */
using System;
using UniRx;
using UnityEngine;
using Zenject;

using CotcSdk;
using Fentaza.Dreamscapes.GlobalSignal;
using Fentaza.Auth.Cotc;
using Newtonsoft.Json.Linq;

public class DailyDealService : IInitializable, ITickable, IDisposable
{
    [Inject] PurchaseDailyDealSignal purchaseDailyDealSignal;
    [Inject] private BookKeepingDailyDealData bookKeepingDailyDealData;

    private CotcDailyDeal cotcDailyDeal;

    #region Initialization
    public void Initialize ()
    {
        // Created here without a session, so calls made before the first login fail with the
        // not-logged-in error.
        cotcDailyDeal = new CotcDailyDeal ();

        CotcService.OnLoggedIn += CotcService_OnLoggedIn;
    }

    public void Tick ()
    {
        if (bookKeepingDailyDealData.IsDailyDealValid)
        {
            // Uses unscaled time so pausing or slowing the game does not stop the countdown; e.g.
            // 10 seconds left and a 0.016 s frame leave 9.984.
            bookKeepingDailyDealData.dealRemainingTime.Value -= Time.unscaledDeltaTime;

            // Clamped so the last frame cannot leave a negative value; at 0 the deal counts as
            // expired and ticking stops.
            if (bookKeepingDailyDealData.dealRemainingTime.Value < 0f)
            {
                bookKeepingDailyDealData.dealRemainingTime.Value = 0f;
            }
        }
    }

    public void Dispose ()
    {
        CotcService.OnLoggedIn -= CotcService_OnLoggedIn;
    }

    /// <summary>
    /// Each login fetches the day's deals, which starts the countdown.
    /// </summary>
    void CotcService_OnLoggedIn (Gamer gamer, bool isResumeSession)
    {
        cotcDailyDeal.Init (gamer);
        GetDailyDeal ();
    }
    #endregion

    #region Stream
    public IObservable<Unit> GetDailyDealStream()
    {
        // Each subscription starts its own fetch, then emits one Unit and completes, or fails with
        // the error text wrapped in an Exception.
        return Observable.Create<Unit>(obs =>
            {
                GetDailyDeal(
                    (res) => 
                    {
                        obs.OnNext(Unit.Default);
                        obs.OnCompleted();
                    }, 
                    (err) =>
                    {
                        if (Debug.isDebugBuild)
                        {
                            Debug.LogError("Daily Deal Error\n" + err);
                        }

                        var exMessage = new Exception(err);

                        obs.OnError(exMessage);
                    });

                // Unsubscribing does not cancel a request already sent.
                return Disposable.Empty;
            });
    }
    #endregion

    #region COTC Region
    public void GetDailyDeal(Action<string> OnSuccess = null, Action<string> OnError = null)
    {
        cotcDailyDeal.GetDailyDeal (
            (res) => 
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogFormat("Daily Deal\n<color=green>{0}</color>", res);
                }

                // Stored before OnSuccess so listeners see the new data when the callback runs.
                bookKeepingDailyDealData.SetDailyDealDataFromJson(res);
                OnSuccess.SafeInvokeCallback(res);
            }, OnError);
    }

    public void GetCustomDailyDeal(Action<string> OnSuccess = null, Action<string> OnError = null)
    {
        cotcDailyDeal.GetCustomDailyDeal (
            (res) => 
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogFormat("Custom Daily Deal\n<color=green>{0}</color>", res);
                }

                bookKeepingDailyDealData.SetDailyDealDataFromJson(res);
                OnSuccess.SafeInvokeCallback(res);
            }, OnError);
    }

    public void PurchaseDailyDeal(string dealId, Action<string> OnSuccess = null, Action<string> OnError = null)
    {
        cotcDailyDeal.PurchaseDailyDeal (dealId,
            (res) => 
            {
                // A success response can still carry an "error" key; its "message" text then goes
                // to OnError and nothing is stored.
                JObject jError = JObject.Parse(res);

                JToken jTempVariableToken;

                if ( jError.TryGetValue( "error", out jTempVariableToken ) )
                {
                    OnError.SafeInvokeCallback(jError["message"].ToObject<string>());
                }
                else
                {
                    // Otherwise the response is a full fetch result; storing it first lets the
                    // signal carry the updated entry for dealId, which is null if that id is
                    // absent.
                    bookKeepingDailyDealData.SetDailyDealDataFromJson(res);

                    purchaseDailyDealSignal.Fire(bookKeepingDailyDealData.GetDealData(dealId));

                    OnSuccess.SafeInvokeCallback(res);
                }
            }, OnError);
    }
    #endregion


}
