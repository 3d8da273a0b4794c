/*
 * View for the win-streak window. It forwards play and close clicks to C# events, runs a timer
 * toward an end time and builds the row of streak reward elements. The button listeners live only
 * between OnEnable and OnDisable. Elements are created through the injected container so that
 * their injected fields are filled, and ClearWinStreakUI removes earlier elements before a
 * rebuild.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Fentaza.Dreamscapes;
using Zenject;

public class WinStreakWindowView : PrefabBasedMono
{
    public event Action onPlayButtonClicked;
    public event Action onCloseButtonClicked;

    [Inject]
    private DiContainer _container;
    
    public UIOpenLoadout openLoadout;
    public UITimer timer;
    public Button buttonPlay;
    public Button buttonClose;

    [Header("Layout Element")]
    public GameObject winStreakLayoutElementPrefab;
    public Transform layoutElementContainer;

    public override void Reset()
    {
        
    }

    private void OnEnable()
    {
        buttonPlay.onClick.AddListener(HandleOnPlayButtonClicked);
        buttonClose.onClick.AddListener(HandleOnCloseButtonClicked);
    }

    private void OnDisable()
    {
        buttonPlay.onClick.RemoveListener(HandleOnPlayButtonClicked);
        buttonClose.onClick.RemoveListener(HandleOnCloseButtonClicked);
    }

    private void HandleOnPlayButtonClicked()
    {
        onPlayButtonClicked.SafeInvokeCallback();
    }

    private void HandleOnCloseButtonClicked()
    {
        onCloseButtonClicked.SafeInvokeCallback();
    }

    public void SetTimer(DateTime endDateTime)
    {
        timer.StartTimer(endDateTime);
    }

    public void ClearWinStreakUI()
    {
        if(layoutElementContainer != null)
            layoutElementContainer.DestroyChildren(false);
    }

    /// <summary>
    /// Returns null when the prefab or the container is unassigned. The controller adds the result
    /// to its list as is, so that list can hold null entries.
    /// </summary>
    public WinStreakLayoutElementViewController AddWinStreakLayoutElement(WinStreakRewardData data, bool achieved, bool isActive)
    {
        if(winStreakLayoutElementPrefab != null && layoutElementContainer != null)
        {
            WinStreakLayoutElementViewController newElement = _container.InstantiatePrefab(winStreakLayoutElementPrefab, layoutElementContainer).GetComponent<WinStreakLayoutElementViewController>();
            newElement.SetData(data, achieved, isActive);
            return newElement;
        }
        return null;
    }
}
