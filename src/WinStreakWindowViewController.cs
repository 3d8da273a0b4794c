/*
 * Controller for the win-streak window that rebuilds its content each time the window becomes
 * active, using the current win-streak action data. It sets the timer to the action's expiry date
 * and clears old elements. It then adds one element per tier: achieved when the resettable streak
 * is at least the tier's count, and current on an exact match or when the streak reaches the last
 * tier. Play opens the loadout window, and close pops the UI state. Components are fetched in
 * Awake, before OnEnable subscribes, so they must sit on the same object.
 */
using UnityEngine;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Zenject;
using System.Collections.Generic;

public class WinStreakWindowViewController : MonoBehaviour
{
    [Inject]
    private UIEvent _uiEvent;
    [Inject]
    private BookKeepingUiData bookKeepingUiData;
    [Inject]
    private PlayerStateData playerStateData;

    private UIWindowBehaviour uiWindowBehaviour;
    private WinStreakWindowView winStreakWindowView;
    private List<WinStreakLayoutElementViewController> layoutElements;

    private void Awake()
    {
        uiWindowBehaviour = GetComponent<UIWindowBehaviour>();
        winStreakWindowView = GetComponent<WinStreakWindowView>();
        layoutElements = new List<WinStreakLayoutElementViewController>();
    }

    private void OnEnable()
    {
        winStreakWindowView.onPlayButtonClicked += WinStreakWindowView_onPlayButtonClicked;
        winStreakWindowView.onCloseButtonClicked += WinStreakWindowView_onCloseButtonClicked;
        uiWindowBehaviour.OnWindowActive_Evt += UiWindowBehaviour_OnWindowActive_Evt;
    }

    private void OnDisable()
    {
        winStreakWindowView.onPlayButtonClicked -= WinStreakWindowView_onPlayButtonClicked;
        winStreakWindowView.onCloseButtonClicked -= WinStreakWindowView_onCloseButtonClicked;
        uiWindowBehaviour.OnWindowActive_Evt -= UiWindowBehaviour_OnWindowActive_Evt;
    }

    private void UiWindowBehaviour_OnWindowActive_Evt()
    {
        // if won just before opening this page, auto refresh
        if(bookKeepingUiData.currentWinStreakActionData.Value != null)
        {
            winStreakWindowView.SetTimer(bookKeepingUiData.currentWinStreakActionData.Value.expiryDate);
            winStreakWindowView.ClearWinStreakUI();
            // The list is cleared together with the destroyed children, so it holds only the
            // elements from this rebuild.
            layoutElements.Clear();

            // Example with tiers 2, 4 and 6 and a streak of 4: tiers 2 and 4 are achieved, and
            // tier 4 is current. A streak of 8 marks all three as achieved, with only the last one
            // current.
            int winStreakLayoutCount = bookKeepingUiData.currentWinStreakActionData.Value.winStreakData.Count;
            for(int i = 0; i < winStreakLayoutCount; i++)
            {
                bool isPlayerWinStreakIsMoreThanData = playerStateData.playerWinStreakResetableCount.Value >= bookKeepingUiData.currentWinStreakActionData.Value.winStreakData[i].winStreakCount;
                bool isCurrentWinStreakLayout = playerStateData.playerWinStreakResetableCount.Value == bookKeepingUiData.currentWinStreakActionData.Value.winStreakData[i].winStreakCount || 
                                                isPlayerWinStreakIsMoreThanData && i == winStreakLayoutCount - 1;
                WinStreakLayoutElementViewController tempLayoutElement = winStreakWindowView.AddWinStreakLayoutElement(bookKeepingUiData.currentWinStreakActionData.Value.winStreakData[i], isPlayerWinStreakIsMoreThanData, isCurrentWinStreakLayout);
                layoutElements.Add(tempLayoutElement);
            }
        }
    }

    private void WinStreakWindowView_onPlayButtonClicked()
    {
        winStreakWindowView.openLoadout.OpenLoadoutWindow();
    }

    private void WinStreakWindowView_onCloseButtonClicked()
    {
        _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, default(ModalStruct));
    }
}
