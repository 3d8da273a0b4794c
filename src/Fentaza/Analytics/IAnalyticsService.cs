/*
 * Each analytics backend implements this; AnalyticsBase forwards both calls to it only once
 * initialized, and drops the calls made before that.
 */
using System.Collections.Generic;

namespace Fentaza.Analytics
{
    /// <summary>
    /// An analytics backend: custom events and store purchases.
    /// </summary>
    public interface IAnalyticsService
    {
        void SendCustomEvent(string customEventName, Dictionary<string, object> eventData);

        /// <summary>
        /// Callers that leave out isValidated report the purchase as validated.
        /// </summary>
        void SendIAPEvent(
            string storeName,
            string productId,
            decimal price,
            string currency,
            string transactionId,
            string signature,
            bool isValidated = true
        );
    }
}
