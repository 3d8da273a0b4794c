/*
 * Controller for the win-streak confirmation window. On Start, it gives the view the streak tier
 * that matches the player's resettable streak count, and then subscribes to the view's button
 * events. Keep playing only closes the modal, while close also pops the UI state and then
 * surrenders the play-on through the lose system. The view is fetched in Awake, so it must sit on
 * the same object.
 */
using UnityEngine;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using Zenject;

public class WinStreakLoseConfirmationWindowViewController : MonoBehaviour, IConfirmPlayOnWindow
{
    [Inject]
    private BookKeepingMatchThreeData bookKeepingMatchThreeData;
    [Inject]
    private BookKeepingLoadData bookKeepingLoadData;
    [Inject]
    private BookKeepingMatchThreeLoadData bookKeepingMatchThreeLoadData;
    [Inject]
    private UIEvent _uiEvent;
    [Inject]
    private LoseSystem _loseSystem;

    private WinStreakLoseConfirmationWindowView winStreakLoseConfirmationWindowView;

    private void Awake()
    {
        winStreakLoseConfirmationWindowView = GetComponent<WinStreakLoseConfirmationWindowView>();
    }

    private void Start()
    {
        InitRewardData();

        winStreakLoseConfirmationWindowView.onCloseButtonClickedEvent += HandleOnCloseButtonClicked;
        winStreakLoseConfirmationWindowView.onKeepPlayingButtonClickedEvent += HandleOnKeepPlayingButtonClicked;
    }

    private void OnDestroy()
    {
        winStreakLoseConfirmationWindowView.onCloseButtonClickedEvent -= HandleOnCloseButtonClicked;
        winStreakLoseConfirmationWindowView.onKeepPlayingButtonClickedEvent -= HandleOnKeepPlayingButtonClicked;
    }

    /// <summary>
    /// Shows this window as the modal over the out-of-moves window.
    /// </summary>
    public void ShowConfirmPlayOnWindow()
    {
        _uiEvent.ShowModal(GetComponent<UIWindowBehaviour>().state);
    }

    private void InitRewardData()
    {
        // When no win streak exists, no reward data is set on the view.
        if(bookKeepingLoadData.IsWinStreakExists)
        {
            int winStreakCount = bookKeepingLoadData.bloomTheFlowerWinStreakData.winStreakData.Count;
            
            for(int i = 0; i < winStreakCount; i++)
            {
                // A tier is active when the streak equals its count, or when the streak has
                // reached the last tier's count. For example, with tiers 3, 5 and 7, a streak of 9
                // picks the last tier, 5 picks the middle tier, and 4 picks none.
                bool isWinStreakIsMoreThanData = bookKeepingMatchThreeData.originWinStreakResetableCount >= bookKeepingLoadData.bloomTheFlowerWinStreakData.winStreakData[i].winStreakCount;
                
                bool isActiveWinStreak = bookKeepingMatchThreeData.originWinStreakResetableCount == bookKeepingLoadData.bloomTheFlowerWinStreakData.winStreakData[i].winStreakCount || 
                                          isWinStreakIsMoreThanData && i == winStreakCount - 1;

                if(isActiveWinStreak)
                    winStreakLoseConfirmationWindowView.SetRewardData(bookKeepingLoadData.bloomTheFlowerWinStreakData.winStreakData[i]);
            }
        }
    }

    private void HandleOnCloseButtonClicked()
    {
        // The modal and the state under it are closed before surrendering, so the window is gone
        // when the lose flow continues.
        _uiEvent.CloseModal();
        _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None, default(ModalStruct));
        _loseSystem.SurrenderPlayOn();
    }

    private void HandleOnKeepPlayingButtonClicked()
    {
        _uiEvent.CloseModal();
    }
}
