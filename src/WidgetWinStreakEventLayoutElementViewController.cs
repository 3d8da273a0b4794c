/// <summary>
/// The win-streak widget as the event widgets hold it: it stands for the loaded win-streak event with
/// its time left (hidden without one), and a tap opens the event's info window.
/// </summary>
public class WidgetWinStreakEventLayoutElementViewController : WidgetWinStreakLayoutElementViewController
{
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
}
