using System;

namespace Fentaza.Economy {
    /// <summary>
    /// The store receipt JSON of a purchase: the store's name and the store's own
    /// payload (on Google Play a GooglePayloadData JSON).
    /// </summary>
    [Serializable]
    public class PurchaseReceipt
    {
        public string Store;
        public string Payload;
    }
}
