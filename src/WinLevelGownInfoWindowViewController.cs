/*
 * Controller for the win-level gown info window. It keeps the view's gown image in step with the
 * shared gown result: values flow from the bookkeeping property through SetWinLevelInfo to the
 * view. When the window becomes active it loads the current win-level data and starts the
 * countdown. It marks the result EXPIRED when the data is already out of date or when the timer
 * runs out, and that change comes back through the same subscription. The "let's go" button opens
 * the loadout when a loadout opener is assigned.
 */
using System;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UniRx;
using UnityEngine;
using Zenject;

[RequireComponent(typeof(WinLevelGownInfoWindowView))]
public class WinLevelGownInfoWindowViewController : MonoBehaviour
{
    [Inject]
    private GlobalWinLevelRewardSystem _globalWinLevelRewardSystem;
    [Inject]
    private BookKeepingUIWinLevelData _bookKeepingUIWinLevelData;
    [Inject]
    private UIEvent uiEvent;

    private WinLevelGownInfoWindowView _winLevelGownInfoWindowView;
    private UIWindowBehaviour _uiWindowBehaviour;

    private WinLevelRewardActionData currWinLevelData;

    private CompositeDisposable disposables;

    private void Awake()
    {
        _winLevelGownInfoWindowView = GetComponent<WinLevelGownInfoWindowView>();
        _uiWindowBehaviour = GetComponent<UIWindowBehaviour>();
        disposables = new CompositeDisposable();
    }

    private void OnEnable()
    {
        // Every gown result change is forwarded to the view. The subscription is released in
        // OnDisable.
        _bookKeepingUIWinLevelData.currentGownResult.Subscribe(SetWinLevelInfo).AddTo(disposables);

        _uiWindowBehaviour.OnWindowActive_Evt += UIWindowBehaviour_OnWindowActive_Evt;
        _winLevelGownInfoWindowView.onButtonLetsGoClicked += HandleButtonLetsGoClicked;
    }

    private void OnDisable()
    {
        disposables.Clear();

        _uiWindowBehaviour.OnWindowActive_Evt -= UIWindowBehaviour_OnWindowActive_Evt;
        _winLevelGownInfoWindowView.onButtonLetsGoClicked -= HandleButtonLetsGoClicked;
    }

    private void SetWinLevelInfo(EnumGownResult gownResult)
    {
        _winLevelGownInfoWindowView.SetWinLevelInfo(gownResult);
    }

    private void HandleButtonLetsGoClicked()
    {
        if (_winLevelGownInfoWindowView.uiOpenLoadout != null)
        {
            _winLevelGownInfoWindowView.uiOpenLoadout.OpenLoadoutWindow();
        }
    }

    private void UIWindowBehaviour_OnWindowActive_Evt()
    {
        //get winlevel data
        WinLevelRewardActionData winLevelData = _globalWinLevelRewardSystem.GetCurrentWinLeveRewardActionData();
        // With no current data, no timer is started and the gown result is left unchanged.
        if (winLevelData == null) //new player, or there is no valid event data
        {
            return;
        }

        if (currWinLevelData == winLevelData)
        {
            return;
        }

        //check date valid?
        if (!winLevelData.IsDateValid())
        {
            _bookKeepingUIWinLevelData.currentGownResult.Value = EnumGownResult.EXPIRED;
        }

        // The expiry callback is assigned before SetData starts the timer, so an expiry reaches
        // OnTimerExpired.
        _winLevelGownInfoWindowView.timer.onTimerExpired = OnTimerExpired;
        _winLevelGownInfoWindowView.SetData(winLevelData);
    }

    private void OnTimerExpired()
    {
        _bookKeepingUIWinLevelData.currentGownResult.Value = EnumGownResult.EXPIRED;
    }
}
