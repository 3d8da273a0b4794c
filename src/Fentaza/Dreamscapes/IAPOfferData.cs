namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// An offer event: what happened to the offer (shown, taken, rejected, or opened by the game),
    /// its bundle and its schedule.
    /// </summary>
    public class IAPOfferData
    {
        public AnalyticsConst.IAPOfferType iapOfferType;
        public string bundleId;
        public string scheduleId;

        public IAPOfferData(AnalyticsConst.IAPOfferType iapOfferType, string bundleId, string scheduleId)
        {
            this.iapOfferType = iapOfferType;
            this.bundleId = bundleId;
            this.scheduleId = scheduleId;
        }
    }
}
