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
    /// The widget stands for the loaded win-streak event, with its time left; without one it hides.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        if (!bookKeepingLoadData.IsWinStreakExists)
        {
            gameObject.SetActive(false);
            return;
        }
        SetWidgetViewModelData(new WidgetViewModelData(true, bookKeepingLoadData.bloomTheFlowerWinStreakData.expiryDate)
        {
            ID = bookKeepingLoadData.currentBloomTheFlowerWinStreakId,
            widgetType = WidgetType.WIN_STREAK_REWARD
        });
    }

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
