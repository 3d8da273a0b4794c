using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Fentaza.Auth;

/*
 * ==========================PLEASE READ BEFORE USE==========================
 *
 * You will need AppsFlyer SDK for Unity to work with this script. 
 * Please follow this instruction to implement AppsFlyer SDK for Unity into your games:
 * https://support.appsflyer.com/hc/en-us/articles/207032066-AppsFlyer-SDK-Integration-Unity-Android-#unity-sdk-integration
 * 
 * Before using this implementation AppsFlyer, also please make sure that you have prepared all necessary information
 * which you can refer on:
 * https://support.appsflyer.com/hc/en-us/categories/200263806-Configuring-AppsFlyer
 **/

namespace Fentaza.Analytics
{
    /// <summary>
    /// Sends events through AppsFlyer. Every event carries sessionId, which AFAnalytics assigns
    /// after construction; until then it is null.
    /// </summary>
    public class AFAnalyticsService : IAnalyticsService
    {
        public string sessionId { get; set; }
        public string googlePublicKey { get; private set; }
        public bool isSandbox { get; private set; }

        public AFAnalyticsService(
            string appsFlyerKey,
            string appId,
            string googlePublicKey,
            bool isSandbox,
            string customDeviceId = null
        )
        {
            this.googlePublicKey = googlePublicKey;
            this.isSandbox = isSandbox;

            // Set custom deviceId as customer user id if any given
            if (customDeviceId != null)
            {
                // Only null skips this call. An empty string is still passed as the customer user
                // id.
                AppsFlyer.setCustomerUserID(customDeviceId);
            }

            // Enable detailed log on editor and debug build
            AppsFlyer.setIsDebug(Debug.isDebugBuild);

            // The listener object name below must match the callbacks GameObject created in
            // AFAnalytics.Init. init runs last so the user id, debug flag and app id are set
            // before tracking starts.
            AppsFlyer.setAppID(appId);
            
            // This callback is available for Android and tvOS platform
            // https://support.appsflyer.com/hc/en-us/articles/207032066#unity-sdk-integration-send-conversion-data-from-install
            AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
            
            // https://support.appsflyer.com/hc/en-us/articles/207032066#unity-sdk-integration-in-app-validation-callback
            AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
            
            // Start AppsFlyer SDK tracking
            AppsFlyer.init(appsFlyerKey);
            
            Debug.Log("AFAnalyticsService: AppsFlyer analytics initialized!");
        }

        #region IAnalyticsService implementation

        public void SendCustomEvent(
            string customEventName,
            Dictionary<string, object> eventData
        ) {
            // session_id is added first, so an eventData key "session_id" makes Dictionary.Add
            // throw ArgumentException and the event is not sent. Null values are sent as empty
            // strings.
            Dictionary<string, string> values = new Dictionary<string, string> ();
            
            // Insert local session
            values.Add("session_id", sessionId);

            if (eventData != null) {
                foreach (KeyValuePair<string, object> item in eventData) {
                    values.Add(item.Key, (item.Value != null ? item.Value.ToString() : String.Empty));
                }
            }
            
            Debug.Log("AFAnalyticsService: Sending custom event " + customEventName);

            // The event name is a string of no more than 45 characters.
            // AppsFlyer supports the US dollar only. If multiple currencies are used, 
            // the currency in which the revenue is generated should be converted into US dollars before using this API.
            // Revenue is a numeric value ("Double"). 
            AppsFlyer.trackRichEvent(customEventName, values);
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
            Dictionary<string, string> values = new Dictionary<string, string> ();

            // Insert local session
            values.Add("session_id", sessionId);
            
            // Content ID
            values.Add("tt_content_id", productId);
            
            // Content Type
            values.Add("tt_content_type", "IAP");
            
            // Currency
            values.Add("tt_currency", currency.ToUpper());

            // Invariant "G" keeps a dot as the decimal separator on any device locale. Decimal
            // keeps its scale: 4.99m gives "4.99" and 5.00m gives "5.00".
            values.Add("tt_revenue", price.ToString("G", CultureInfo.InvariantCulture));
            values.Add("tt_quantity", "1");
            // bool.ToString gives "True" or "False", capitalized.
            values.Add("tt_sandbox", isSandbox.ToString());
            values.Add("tt_store_name", storeName);
            values.Add("tt_validated", isValidated.ToString());

            // The PlayFab id is included only after TTAuth's primary login has produced a user id.
            // Null and empty transaction ids are left out.
            if (!String.IsNullOrEmpty(TTAuth.Instance.PrimaryUserId)) {
                values.Add("tt_playfab_id", TTAuth.Instance.PrimaryUserId);
            }

            if (!String.IsNullOrEmpty(transactionId)) {
                values.Add("tt_receipt_id", transactionId);
            }

            Debug.Log("AFAnalyticsService: Sending IAP additionalParam " + Json.Serialize(values));
            Debug.Log("AFAnalyticsService: Sending IAP event " + productId);

            AppsFlyer.trackRichEvent("tt_purchase", values);
        }

        public void ValidateIAP (
            string productIdentifier,
            string transactionId,
            decimal price,
            string priceString,
            string currency,
            string receipt,
            string signature
        )
        {
            // https://support.appsflyer.com/hc/en-us/articles/207032066-AppsFlyer-SDK-Integration-Unity-Android-#in-app-purchase-validation
            // Unity SDK also works with our Android SDK for Unity. The following signatures are required:
            // param1 - Application’s public key for the Google SDK (base64-encoded string).
            // param2 - Purchase receipt. The receipt content is passed through a JSON object (“json_object_string”).
            // param3 - Purchase signature retrieved from the response object that is returned following
            // the completion of in-app purchase (base64-encoded string).
            // param4 - Purchase price.
            // param5 - Purchase currency.
            // param6 - Additional information to log with this purchase event (JSON). Key Value data pairs. No nested values.
            // You can add up to 10 event parameters. For more information, read about predefined events.

            Dictionary<string, string> values = new Dictionary<string, string> ();
            
            // Purchase amount
            values.Add("tt_price", price.ToString("G", CultureInfo.InvariantCulture));
            
            // Session ID
            values.Add("session_id", sessionId);
            
            // Content Type
            values.Add("tt_content_type", "IAP");

            if (!String.IsNullOrEmpty(TTAuth.Instance.PrimaryUserId)) {
                values.Add("tt_playfab_id", TTAuth.Instance.PrimaryUserId);
            }

            if (!String.IsNullOrEmpty(transactionId)) {
                values.Add("tt_receipt_id", transactionId);
            }

            Debug.Log("AFAnalyticsService: Validate IAP event " + productIdentifier);
            Debug.Log("AFAnalyticsService: Validate IAP additionalParam " + Json.Serialize(values));
            
            // Send already purchased product to AppsFlyer SDK to validate
            // you should provide below properties:
            // 1. Google Play public key
            // 2. Receipt from the store payment transaction
            // 3. Signature from the store payment transaction
            // 4. Price amount
            // 5. Currency symbol or code according to ISO 4217 (https://en.wikipedia.org/wiki/ISO_4217)
            AppsFlyer.validateReceipt(
                googlePublicKey,
                receipt,
                signature,
                price.ToString("G", CultureInfo.InvariantCulture),
                currency,
                values
            );
        }

        #endregion
    }
}
