/*
 * Fans analytics out to several backends. Awake instantiates each prefab, keeps it across scene
 * loads, initializes its AnalyticsBase and collects it; both send methods then forward each event
 * to every collected backend in prefab order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Analytics
{
    /// <summary>
    /// The analytics of the TT SDK: one instance of each analytics prefab, kept across scene loads,
    /// and every event sent to all of them.
    /// </summary>
    public class TTAnalytics : Singleton<TTAnalytics>
    {
        public GameObject[] analyticsPrefabs;

        private readonly List<AnalyticsBase> _analytics = new List<AnalyticsBase>();

        protected TTAnalytics()
        {
        }

        private void Awake()
        {
            foreach (GameObject prefab in analyticsPrefabs)
            {
                GameObject instance = Instantiate(prefab);
                // Kept across scene loads so the backends held in _analytics outlive the scene
                // that created them.
                DontDestroyOnLoad(instance);

                AnalyticsBase analytics = instance.GetComponent<AnalyticsBase>();
                // Init runs before Add, so a backend is listed only once set up; a prefab without
                // an AnalyticsBase component makes this call throw.
                analytics.Init();
                _analytics.Add(analytics);
            }
        }

        public void SendCustomEvent(string customEventName, Dictionary<string, object> eventData)
        {
            foreach (AnalyticsBase analytics in _analytics)
            {
                // A backend not yet initialized drops the event itself.
                analytics.SendCustomEvent(customEventName, eventData);
            }
        }

        public void SendIAPEvent(string storeName, string productId, decimal price, string currency, string transactionId, string signature, bool isValidated)
        {
            foreach (AnalyticsBase analytics in _analytics)
            {
                analytics.SendIAPEvent(storeName, productId, price, currency, transactionId, signature, isValidated);
            }
        }
    }
}
