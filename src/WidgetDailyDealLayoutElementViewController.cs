/*
 * Feeds the daily-deal widget. While enabled it copies the countdown text into the view, and its
 * click handler opens the daily-deal screen only if a deal result is loaded.
 */
using System;
using UnityEngine;
using UniRx;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;

public class WidgetDailyDealLayoutElementViewController : WidgetLayoutElementViewController
{
    [Inject] private BookKeepingDailyDealData bookKeepingDailyDealData;

    private IDisposable disposableTimer;

    protected override void OnEnable ()
    {
        base.OnEnable ();

        // Emits the current text at once; the view must be a WidgetDailyDealLayoutElementView for
        // the cast to give a usable reference.
        disposableTimer = bookKeepingDailyDealData.dealRemainingTimeString
            .Subscribe ((str) => {
                (widgetLayoutElementView as WidgetDailyDealLayoutElementView).SetTimerText(str);
            });
    }

    protected override void OnDisable ()
    {
        base.OnDisable ();

        // Ends the subscription made in OnEnable so a disabled widget stops receiving timer text.
        disposableTimer.Dispose ();
    }

    protected override void WidgetLayoutElementView_OnWidgetButtonClicked ()
    {
        if (bookKeepingDailyDealData.IsDailyDealExist)
        {
            _uiEvent.TriggerChangeActiveState (EnumButtonBehavior.GoToState, EnumState.DailyDeal);
        }
    }
}
