/*
 * View for the win-level gown info window. It shows a countdown to the event's expiry and one of
 * three gown images (start, end or expired). It also raises an event when the "let's go" button is
 * clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WinLevelGownInfoWindowView : PrefabBasedMono
{
    public UITimer timer;

    public GameObject gownObjectStart;
    public GameObject gownObjectEnd;
    public GameObject gownObjectExpired;

    public Button buttonLetsGo; //go to Loadout
    public UIOpenLoadout uiOpenLoadout;

    public event Action onButtonLetsGoClicked;

    public override void Reset()
    {
    }

    private void OnEnable()
    {
        buttonLetsGo.onClick.AddListener(HandleLetsGoButtonClicked);
    }

    private void OnDisable()
    {
        buttonLetsGo.onClick.RemoveListener(HandleLetsGoButtonClicked);
    }

    private void HandleLetsGoButtonClicked()
    {
        onButtonLetsGoClicked.SafeInvokeCallback();
    }

    /// <summary>
    /// For START, END or EXPIRED exactly one object is active. Any other value hides all three.
    /// </summary>
    public void SetWinLevelInfo(EnumGownResult gownResult)
    {
        gownObjectStart.SetActive(gownResult == EnumGownResult.START);
        gownObjectEnd.SetActive(gownResult == EnumGownResult.END);
        gownObjectExpired.SetActive(gownResult == EnumGownResult.EXPIRED);
    }

    /// <summary>
    /// The timer counts down to the event's expiry date.
    /// </summary>
    public void SetData(WinLevelRewardActionData winLevelData)
    {
        timer.StartTimer(winLevelData.expiryDate);
    }

    public void StopTimer()
    {
        timer.StopTimer();
    }
}
