/*
 * Sends analytics as PlayFab player events. SendCustomEvent uses the caller's name and data
 * directly. SendIAPEvent builds its own body under the fixed name "iap_purchase". Both calls are
 * fire-and-forget: the returned event id or error is only logged, and the class keeps no state
 * between calls.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace Fentaza.Analytics
{
    public class PFAnalyticsService : IAnalyticsService
    {

        public PFAnalyticsService()
        {

        }

        #region IAnalyticsService implementation

        public void SendCustomEvent(
            string customEventName,
            System.Collections.Generic.Dictionary<string, object> eventData
        ) {
            WriteClientPlayerEventRequest request = new WriteClientPlayerEventRequest ();
            request.EventName = customEventName;
            // The caller's dictionary becomes the request body as is, without being copied or
            // converted.
            request.Body = eventData;
            
            Debug.Log("PFAnalyticsService: Sending custom event " + customEventName);
            
            PlayFabClientAPI.WritePlayerEvent(request,
                result => Debug.Log(string.Format("PlayFab event ID: {0}", result.EventId)),
                err => Debug.LogWarning(err.ErrorMessage)
            );
        }

        public void SendIAPEvent(
            string storeName,
            string productId,
            decimal price,
            string currency,
            string transactionId,
            string signature,
            bool isValidated = true
        ) {
            Dictionary<string, object> data = new Dictionary<string, object> ();
            data.Add("product_id", productId);
            // The decimal is converted to double for the event body, so 0.99m is sent as 0.99.
            data.Add("price", Convert.ToDouble(price));
            data.Add("currency", currency);
            data.Add("tt_validated", isValidated);

            // Transaction id and signature are skipped only when null, so empty strings are still
            // sent; the store name is skipped when null or empty.
            if (transactionId != null) {
                data.Add("transaction_id", transactionId);
            }
            
            if (signature != null) {
                data.Add("signature", signature);
            }

            if (!string.IsNullOrEmpty (storeName)) {
                data.Add("store", storeName);
            }

            WriteClientPlayerEventRequest request = new WriteClientPlayerEventRequest ();
            request.EventName = "iap_purchase";
            request.Body = data;

            Debug.Log("PFAnalyticsService: Sending IAP event " + productId);
            
            PlayFabClientAPI.WritePlayerEvent(request,
                result => Debug.Log(string.Format("PlayFab event ID: {0}", result.EventId)),
                err => Debug.LogWarning(err.ErrorMessage)
            );
        }

        #endregion
    }
}
