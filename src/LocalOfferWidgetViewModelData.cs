/*
 * Builds widget data for a locally scheduled offer. It copies the offer's ID and end date, and
 * marks the widget as timed when the schedule duration is positive.
 */
using System;

public class LocalOfferWidgetViewModelData : WidgetViewModelData
{
  public IAPScheduleData iapScheduleData;

  public int widgetVariant;

  public LocalOfferWidgetViewModelData()
  {
  }

  public LocalOfferWidgetViewModelData(IAPScheduleData iapScheduleData, DateTime endDate)
  {
    ID = iapScheduleData.ID;
    this.iapScheduleData = iapScheduleData;
    timeBased = iapScheduleData.duration > 0;
    this.endDate = endDate;

    widgetType = WidgetType.LOCAL_OFFER;

    // Only level schedules carry a widget ID, so other schedule types leave widgetVariant at 0.
    var scheduleLevelData = iapScheduleData as IAPScheduleLevelData;
    if (scheduleLevelData != null)
    {
      widgetVariant = scheduleLevelData.widgetID;
    }
  }
}
