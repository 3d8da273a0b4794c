using System;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.MobileAnalytics;
using Amazon.MobileAnalytics.MobileAnalyticsManager;
using Amazon.Runtime;
using Amazon.Util;
using UnityEngine;

/*
 * ==========================PLEASE READ BEFORE USE==========================
 *
 * This script was intended to use with AWS Unity SDK. Please follow the steps 
 * from Getting started with Amazon MobileAnalytics as instructed on:
 * 
 * https://docs.aws.amazon.com/mobileanalytics/latest/ug/getting-started-unity.html#getting-started-unity-dotnet
 **/

namespace Fentaza.Analytics
{
    /// <summary>
    /// Records events with Amazon Mobile Analytics. The constructor also changes the SDK's
    /// process-wide settings (HTTP client and logging), so it affects every AWS client in the app.
    /// </summary>
    public class AWSAnalyticsService : IAnalyticsService
    {
        private CognitoAWSCredentials _credentials;
        private MobileAnalyticsManager _analyticsManager;
        private CustomEvent _globalEvent = new CustomEvent ("playerMembership");

        public AWSAnalyticsService(
            string appId,
            string identityPoolID,
            string bundleVersion,
            RegionEndpoint regionEndpoint,
            string customDeviceId = ""
        ) {
            // Initialize the Unity initializer component
            if (UnityEngine.Object.FindObjectOfType<UnityInitializer> () == null) {
                // The SDK needs one UnityInitializer in the scene. An existing one is reused so
                // that building the service again does not add a second.
                var initializer = new GameObject ("Unity Initializer");
                initializer.AddComponent<UnityInitializer> ();
            }

            // Initialize the MobileAnalyticsManager config parameters.
            var analyticsManagerConfig = new MobileAnalyticsManagerConfig ();

            // Allow to submit event to analytics service using data network such as GSM, 4G, etc.
            analyticsManagerConfig.AllowUseDataNetwork = true;

            // Change HTTP client option to default to use HTTP instead of WebRequest since issue,
            // 1.3 bytes POST as mentioned on Amazon SDK Unity GitHub repository
            // https://github.com/aws/aws-sdk-unity-net/issues/25
            AWSConfigs.HttpClient = AWSConfigs.HttpClientOption.UnityWWW;

            _globalEvent.AddGlobalAttribute("deviceId", customDeviceId);
            _globalEvent.AddGlobalAttribute("gameVer", bundleVersion);

            // AWSConfigs.LoggingConfig is shared by the whole process, so both branches change
            // logging for every AWS client, not only analytics.
            var loggingConfig = AWSConfigs.LoggingConfig;
            if (Debug.isDebugBuild) {
                // Logging optimized for debug build
                loggingConfig.LogTo = LoggingOptions.UnityLogger;
                loggingConfig.LogMetrics = true;
                loggingConfig.LogResponses = ResponseLoggingOption.Always;
                loggingConfig.LogResponsesSizeLimit = 4096;
                loggingConfig.LogMetricsFormat = LogMetricsFormatOption.Standard;
            } else {
                // Logging optimized for live build
                loggingConfig.LogTo = LoggingOptions.None;
                loggingConfig.LogMetrics = false;
                loggingConfig.LogResponses = ResponseLoggingOption.OnError;
                loggingConfig.LogResponsesSizeLimit = 4096;
                loggingConfig.LogMetricsFormat = LogMetricsFormatOption.Standard;
            }

            // Instantiate an Amazon Cognito credentials object to get access to Amazon Web Service (AWS) via SDK
            _credentials = new CognitoAWSCredentials(identityPoolID, regionEndpoint);

            // Instantiate mobile analytics manager
            _analyticsManager = MobileAnalyticsManager.GetOrCreateInstance(
                appId,
                _credentials,
                regionEndpoint,
                analyticsManagerConfig
            );
            
            Debug.Log("AWSAnalyticsService: AWS Analytics initialized!");
        }

        #region IAnalyticsService implementation

        /// <summary>
        /// Strings and bools become attributes, and a DateTime becomes an attribute holding Unix
        /// seconds. Anything else that converts to double becomes a metric; the rest are logged and
        /// dropped. A null eventData still records the event with no fields.
        /// </summary>
        public void SendCustomEvent(
            string customEventName,
            System.Collections.Generic.Dictionary<string, object> eventData
        ) {
            CustomEvent customEvent = new CustomEvent (customEventName);
            
            Debug.Log("AWSAnalyticsService: Sending custom event " + customEventName);

            if (eventData != null) {
                foreach (var item in eventData) {
                    if (item.Value is string) {
                        customEvent.AddAttribute(item.Key, Convert.ToString(item.Value));
                    } else if (item.Value is DateTime) {
                        // Example: 2020-01-01 00:00:00 gives 1577836800. The subtraction ignores
                        // DateTime.Kind, and the int cast drops fractional seconds.
                        TimeSpan diff = (DateTime) item.Value - new DateTime (1970, 1, 1);
                        int unixSecondsTimestamp = (int) diff.TotalSeconds;

                        customEvent.AddAttribute(item.Key, unixSecondsTimestamp.ToString());
                    } else if (item.Value is bool) {
                        customEvent.AddAttribute(item.Key, Convert.ToString(item.Value));
                    } else {
                        // Cannot parse the record to String, Date or Boolean,
                        // Let's treat it as a numeric.
                        try {
                            // A null value converts to 0 and is recorded as metric 0. A value
                            // without IConvertible throws InvalidCastException, which the catch
                            // below logs.
                            double numericValue = Convert.ToDouble(item.Value);
                            customEvent.AddMetric(item.Key, numericValue);
                        } catch {
                            Debug.LogWarning("AWSAnalyticsService: Cannot parse this event value " + item.Value);
                        }
                    }
                }
            }

            _analyticsManager.RecordEvent(customEvent);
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
            // Purchases with isValidated false are never recorded here. Quantity is always 1, and
            // price goes from decimal to double.
            if (isValidated) {
                MonetizationEvent monEvent = new MonetizationEvent ();
                monEvent.Quantity = 1;
                monEvent.ItemPrice = (double)price;
                monEvent.ProductId = productId;
                monEvent.Currency = currency;
                monEvent.TransactionId = transactionId;
                monEvent.Store = storeName;

                Debug.Log("AWSAnalyticsService: Sending IAP event " + productId);

                _analyticsManager.RecordEvent(monEvent);
            }
        }

        /// <summary>
        /// Both session calls do nothing if the manager was never created.
        /// </summary>
        public void ResumeSession()
        {
            if (_analyticsManager != null) {
                _analyticsManager.ResumeSession();
            }
        }

        public void PauseSession()
        {
            if (_analyticsManager != null) {
                _analyticsManager.PauseSession();
            }
        }

        #endregion
    }
}
