/*
 * Widget controller that opens the win-streak info screen when its button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class WidgetWinStreakLayoutElementViewController : WidgetLayoutElementViewController
{
    [Zenject.Inject]
    protected Fentaza.Dreamscapes.BookKeepingUiData bookKeepingUiData;

    public WidgetWinStreakLayoutElementViewController() : base()
    {
    }

    /// <summary>
    /// Only widgets of type WIN_STREAK_REWARD react to a click. The current win-streak data is
    /// stored in the UI bookkeeping before the state change, so the info screen can read it when it
    /// opens.
    /// </summary>
    protected override void WidgetLayoutElementView_OnWidgetButtonClicked()
    {
        if (widgetViewModelData != null)
        {
            if (widgetViewModelData.widgetType == WidgetType.WIN_STREAK_REWARD)
            {
                bookKeepingUiData.currentWinStreakActionData.Value = bookKeepingLoadData.bloomTheFlowerWinStreakData;
                _uiEvent.TriggerChangeActiveState(Fentaza.Dreamscapes.UI.EnumButtonBehavior.GoToState, Fentaza.Dreamscapes.UI.EnumState.WinStreak_Info);
            }
        }
    }
}
