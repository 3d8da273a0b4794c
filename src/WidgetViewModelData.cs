/*
 * Base data shared by every widget kind: ID, type, an end date with a timed flag, and a stored
 * action. GetRemainingTime formats the time left until endDate and clamps past dates to zero.
 */
using System;

public class WidgetViewModelData
{
  public string ID;
  public bool timeBased;
  public DateTime endDate;
  public Action widgetAction;

  public WidgetType widgetType;

  public WidgetViewModelData()
  {
  }

  public WidgetViewModelData(bool timeBased, DateTime endDate)
  {
    this.timeBased = timeBased;
    this.endDate = endDate;
  }

  public string GetRemainingTime(DateTime now)
  {
    var remainingTime = endDate.Subtract(now);
    return remainingTime.TotalSeconds > 0 ? DateTimeUtility.ToTimeString(remainingTime) : DateTimeUtility.ToTimeString(TimeSpan.FromSeconds(0.0));
  }

  public void SetWidgetAction(Action action)
  {
    widgetAction = action;
  }
}
