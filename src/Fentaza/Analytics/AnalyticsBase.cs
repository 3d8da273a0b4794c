using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Analytics
{
    /// <summary>
    /// A component that sets up one analytics backend; Init creates the service.
    /// </summary>
    public abstract class AnalyticsBase : MonoBehaviour
    {
        public bool IsInitialized { get; protected set; }

        /// <summary>
        /// Stays null until a subclass's Init creates it.
        /// </summary>
        protected IAnalyticsService _analyticsService;

        public abstract void Init();

        /// <summary>
        /// Events sent before the service is initialized are dropped.
        /// </summary>
        public void SendCustomEvent(string customEventName, Dictionary<string, object> eventData)
        {
            if (IsInitialized)
            {
                _analyticsService.SendCustomEvent(customEventName, eventData);
            }
        }

        public void SendIAPEvent(string storeName, string productId, decimal price, string currency, string transactionId, string signature, bool isValidated)
        {
            if (IsInitialized)
            {
                _analyticsService.SendIAPEvent(storeName, productId, price, currency, transactionId, signature, isValidated);
            }
        }
    }
}
