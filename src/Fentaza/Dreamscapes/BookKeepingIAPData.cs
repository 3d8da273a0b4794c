namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// The purchase and the offer being shown, for the IAP analytics events.
    /// </summary>
    public class BookKeepingIAPData
    {
        /// <summary>
        /// True while the offer on screen was opened by the game, not by the player.
        /// </summary>
        public bool systemOffer;
        public AnalyticsConst.IAPOfferType iapOffer_iapOfferType;
        public string iapOffer_bundleID;
        public string iapOffer_scheduleID;
        public string iap_bundleID;
        public AnalyticsConst.IAPSource iap_source;

        public BookKeepingIAPData()
        {
            iapOffer_bundleID = string.Empty;
            iapOffer_scheduleID = string.Empty;
            iap_bundleID = string.Empty;
        }

        public void IAP_SetIAPSource(AnalyticsConst.IAPSource source)
        {
            iap_source = source;
        }

        public void IAP_SetBundleId(string bundleId)
        {
            iap_bundleID = bundleId;
        }
    }
}
