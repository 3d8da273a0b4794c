/*
 * Sets up AppsFlyer tracking and receipt validation as a Unity component. Init finds or creates a
 * persistent callbacks object, routes its IAP success and failure events to a single pending
 * callback, then builds the AFAnalyticsService with a fresh GUID session id. OnApplicationPause
 * starts a new session id when the app returns after more than five minutes away. ValidateIAP
 * waits until Init has finished, stores the caller's callback and forwards the receipt to the
 * service. The answer comes back later through the callbacks object.
 */
using System;
using UniRx;
using UnityEngine;
using Fentaza.Auth;

namespace Fentaza.Analytics
{
    public class AFAnalytics : AnalyticsBase, ITrackingIAPService
    {
        public string _appsFlyerKey;
        public string _iOSAppId;
        public bool _isSandbox;
        public string googlePublicKey;

        private DateTime lastFocusApp;
        private AppsFlyerTrackerCallbacks appsFlyerCallback;
        private Action<bool, string> onValidateIAP;
        
        public AFAnalytics()
        {
        }

        public override void Init()
        {
            // AFAnalyticsService registers this same object name with the SDK for its conversion
            // and validation listeners, so the callbacks component must sit on an object with
            // exactly this name.
            GameObject callbacksGameObject = GameObject.Find ("AppsFlyerTrackerCallbacks");
            if (callbacksGameObject == null) {
                callbacksGameObject = new GameObject ("AppsFlyerTrackerCallbacks");
            }
            
            // Kept across scene loads so that validation results arriving after a scene change
            // still reach the component.
            DontDestroyOnLoad (callbacksGameObject);
            appsFlyerCallback = callbacksGameObject.AddComponent<AppsFlyerTrackerCallbacks> ();
            // The pending callback is cleared after its first use, so each ValidateIAP gets one
            // answer; a result arriving with nothing pending is only logged.
            appsFlyerCallback.onIAPSuccess += delegate (string res) {
                Debug.Log("TTIAP: Validate IAP Success");
                if (onValidateIAP != null) {
                    onValidateIAP (true, res);
                    onValidateIAP = null;
                }
            };
            appsFlyerCallback.onIAPFailed += delegate (string error) {
                Debug.Log("TTIAP: Validate IAP Failed with error code: " + error);
                if (onValidateIAP != null) {
                    onValidateIAP (false, error);
                    onValidateIAP = null;
                }
            };

            // The device unique identifier is non-null here, so the service constructor also sets
            // it as the AppsFlyer customer user id.
            _analyticsService = new AFAnalyticsService(
                _appsFlyerKey,
                Application.identifier,
                googlePublicKey,
                _isSandbox,
                SystemInfo.deviceUniqueIdentifier
            );

            ((AFAnalyticsService)_analyticsService).sessionId = generatedSessionId ();

            // Set last, so ValidateIAP's deferred subscription only fires once the service exists.
            IsInitialized = true;
        }

        /// <summary>
        /// If the app resumes without an earlier pause, lastFocusApp is still DateTime.MinValue, so
        /// the elapsed time is huge and a new session id is made.
        /// </summary>
        private void OnApplicationPause (bool isPaused)
        {
            if (IsInitialized)
            {
                if (!isPaused)
                {
                    TimeSpan TimeElapsed = DateTime.Now.Subtract(lastFocusApp);

                    // For example, a pause at 10:00 with a resume at 10:07 gives 7 minutes, so the
                    // id is replaced; a resume at 10:04 keeps the old id.
                    if (TimeElapsed.TotalMinutes > 5)
                    {
                        ((AFAnalyticsService)_analyticsService).sessionId = generatedSessionId ();
                    }
                }
                else
                {
                    lastFocusApp = DateTime.Now;
                }
            }
        }
        
        private string generatedSessionId ()
        {
            return Guid.NewGuid ().ToString ();
        }

        public void ValidateIAP(
            string productIdentifier,
            string transactionId,
            decimal price,
            string priceString,
            string currency,
            string receipt,
            string signature,
            Action<bool, string> callback
        ) {
            // Polls every frame and takes the first frame on which IsInitialized is true, so calls
            // made before Init are deferred rather than dropped.
            Observable.EveryUpdate()
                .Where((deltaTime) => {
                    return IsInitialized;
                })
                .Take(1)
                .Subscribe((deltaTime) => {
                    // A second call made before the first result arrives overwrites this slot, and
                    // only the latest callback is answered.
                    this.onValidateIAP = callback;
                    ((AFAnalyticsService)_analyticsService).ValidateIAP(
                        productIdentifier,
                        transactionId,
                        price,
                        priceString,
                        currency,
                        receipt,
                        signature
                    );
                });
        }
    }
}
