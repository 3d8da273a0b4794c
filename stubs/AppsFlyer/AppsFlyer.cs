// Stand-in for the AppsFlyer attribution SDK (global namespace): records and prints what it is sent; receipt validation answers through the named listener object.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.StandIn;

public static class AppsFlyer
{
    static string s_Listener, s_SuccessMethod, s_FailureMethod;

    public static void setCustomerUserID(string id) => Debug.Log("[Analytics] AppsFlyer customer user id " + id);
    /// <summary>
    /// Ignored here; in the SDK this switches its debug logging on.
    /// </summary>
    public static void setIsDebug(bool isDebug) { }
    public static void setAppID(string appId) => Debug.Log("[Analytics] AppsFlyer app id " + appId);
    /// <summary>
    /// Does nothing here, so the named object gets no conversion-data callback; the SDK reports the
    /// install's attribution data to that object.
    /// </summary>
    public static void loadConversionData(string callbackObject) { }
    public static void init(string devKey) => Debug.Log("[Analytics] AppsFlyer started");

    public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod)
    {
        s_Listener = aObject;
        s_SuccessMethod = callbackMethod;
        s_FailureMethod = callbackFailedMethod;
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("[Analytics] AppsFlyer " + eventName + " " + JsonConvert.SerializeObject(eventValues));
    }

    /// <summary>A receipt is valid only for a paid purchase (Store.Paid); the answer goes to the listener next frame.</summary>
    public static void validateReceipt(string publicKey, string purchaseData, string signature, string price, string currency, Dictionary<string, string> extraParams)
    {
        Debug.Log("[Analytics] AppsFlyer validate receipt " + price + " " + currency + " " + JsonConvert.SerializeObject(extraParams));
        ServiceLoop.Post(() =>
        {
            var listener = s_Listener == null ? null : GameObject.Find(s_Listener);
            if (listener != null)
                listener.SendMessage(Store.Paid ? s_SuccessMethod : s_FailureMethod, Store.Paid ? "Validate success" : "Validate fail: not paid");
        });
    }
}

public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
    public event Action<string> onIAPSuccess;
    public event Action<string> onIAPFailed;

    public void onInAppBillingSuccess(string result) => onIAPSuccess?.Invoke(result);
    public void onInAppBillingFailure(string error) => onIAPFailed?.Invoke(error);
}
