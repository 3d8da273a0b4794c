using System;

namespace Fentaza.Analytics
{
    /// <summary>
    /// Checks a store receipt with the tracking backend; the callback gets the outcome and the
    /// backend's answer.
    /// </summary>
    public interface ITrackingIAPService
    {
        void ValidateIAP(
            string productIdentifier,
            string transactionId,
            decimal price,
            string priceString,
            string currency,
            string receipt,
            string signature,
            Action<bool, string> callback
        );
    }
}
