/*
 * Builds widget data for an online special offer. The widget is timed only when the offer's
 * encounter time is positive, and its look comes from the action's widget ID.
 */
using System;

public class SpecialOfferWidgetViewModelData : WidgetViewModelData
{
  public IAPScheduleOnlineData iapScheduleOnlineData;

  public int widgetVariant;

  public SpecialOfferWidgetViewModelData()
  {
  }

  public SpecialOfferWidgetViewModelData(IAPScheduleOnlineData iapScheduleOnlineData, DateTime endDate)
  {
    ID = iapScheduleOnlineData.ID;
    this.iapScheduleOnlineData = iapScheduleOnlineData;
    timeBased = iapScheduleOnlineData.actionData.encounterTime > 0;
    this.endDate = endDate;

    widgetVariant = iapScheduleOnlineData.actionData.widgetID;

    widgetType = WidgetType.SPECIAL_OFFER;
  }
}
