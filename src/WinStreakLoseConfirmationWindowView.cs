/*
 * View for a confirmation window shown before a play-on is surrendered, with close and
 * keep-playing buttons and one reward element. Start wires the buttons to C# events, and OnDestroy
 * unwires them. The events are raised only when something has subscribed, so the clicks have no
 * effect unless a controller listens.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Fentaza.Dreamscapes;

public class WinStreakLoseConfirmationWindowView : PrefabBasedMono
{
    public event Action onCloseButtonClickedEvent;
    public event Action onKeepPlayingButtonClickedEvent;

    public Button buttonClose;
    public Button buttonKeepPlaying;
    public WinStreakLayoutElementViewController winStreakLayoutElementViewController;

    public override void Reset()
    {
        
    }

    private void Start()
    {
        buttonClose.onClick.AddListener(HandleOnCloseButtonClicked);        
        buttonKeepPlaying.onClick.AddListener(HandleOnKeepPlayingButtonClicked);
    }

    private void OnDestroy()
    {
        buttonClose.onClick.RemoveListener(HandleOnCloseButtonClicked);        
        buttonKeepPlaying.onClick.RemoveListener(HandleOnKeepPlayingButtonClicked);
    }

    private void HandleOnCloseButtonClicked()
    {
        onCloseButtonClickedEvent?.Invoke();
    }

    private void HandleOnKeepPlayingButtonClicked()
    {
        onKeepPlayingButtonClickedEvent?.Invoke();
    }

    public void SetRewardData(WinStreakRewardData data)
    {
        // The reward element is passed true for both flags here, so it is shown as achieved and
        // active.
        winStreakLayoutElementViewController.SetData(data, true, true);
    }
}
