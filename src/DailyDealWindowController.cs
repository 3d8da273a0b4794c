/*
 * Keeps the daily-deal window in sync while it is enabled, so the coin text, the deal list and the
 * countdown text follow the shared reactive state. Each enable subscribes again and each disable
 * drops those subscriptions. Because the properties emit their current value at once, the window
 * is filled as soon as it opens.
 */
using System;
using UnityEngine;
using UniRx;
using Fentaza.Dreamscapes;

[RequireComponent (typeof(DailyDealWindowView))]
public class DailyDealWindowController : MonoBehaviour
{
    [Zenject.Inject] private PlayerStateData playerStateData;
    [Zenject.Inject] private BookKeepingDailyDealData bookKeepingDailyDealData;

    private DailyDealWindowView _dailyDealWindowView;

    private CompositeDisposable _disposables;

    private void Awake ()
    {
        _dailyDealWindowView = GetComponent<DailyDealWindowView> ();

        // Created once in Awake; OnDisable only clears it, so it is reused on each enable.
        _disposables = new CompositeDisposable ();
    }

    private void OnEnable ()
    {
        playerStateData.coin
            .SubscribeToText (_dailyDealWindowView.textCoin)
            .AddTo (_disposables);

        bookKeepingDailyDealData.dailyDealResultData
            .Subscribe ((data) => {
                this.SetData (data);
            })
            .AddTo (_disposables);

        bookKeepingDailyDealData.dealRemainingTimeString
            .Subscribe ((str) => {
                _dailyDealWindowView.SetTimerText (str);
            })
            .AddTo (_disposables);
    }

    private void OnDisable ()
    {
        _disposables.Clear ();
    }

    public void SetData (DailyDealFetchResultData dailyDealFetchResultData)
    {
        // A null result is ignored, so the last list shown stays instead of being cleared.
        if (dailyDealFetchResultData == null)
        {
            return;
        }

        _dailyDealWindowView.SetData (dailyDealFetchResultData);
    }
}
