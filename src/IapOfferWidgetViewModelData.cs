/// <summary>
/// View-model data for an IAP offer widget. The offer constructor copies the offer's ID and widget
/// variant, sets the widget type to IAP_OFFER, and marks the widget time-based only when the offer
/// duration is above zero.
/// </summary>
public class IapOfferWidgetViewModelData : WidgetViewModelData
{
    public OfferBundle offerBundle;
    public int widgetVariant;

    public IapOfferWidgetViewModelData() : base()
    {
    }

    public IapOfferWidgetViewModelData(OfferBundle offerBundle, System.DateTime endDate) : base()
    {
        this.ID = offerBundle.ID;
        this.offerBundle = offerBundle;
        this.timeBased = offerBundle.duration > 0;
        this.endDate = endDate;
        this.widgetType = WidgetType.IAP_OFFER;
        this.widgetVariant = offerBundle.widgetID;
    }


}
