// Stand-in for the OneSignal push SDK (global namespace): records and prints its setup; the device ids are reported next frame.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public class OneSignal
{
    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public static OSInFocusDisplayOption inFocusDisplayType { get; set; }

    public class UnityBuilder
    {
        /// <summary>No notification is ever opened in the stand-in.</summary>
        public UnityBuilder HandleNotificationOpened(NotificationOpened handler) => this;

        public void EndInit() => Debug.Log("[Push] OneSignal started");
    }

    public static UnityBuilder StartInit(string appID, string googleProjectNumber = "0")
    {
        Debug.Log("[Push] OneSignal app id " + appID);
        return new UnityBuilder();
    }

    public static void IdsAvailable(IdsAvailableCallback callback) =>
        ServiceLoop.Post(() => callback?.Invoke(SystemInfo.deviceUniqueIdentifier, "standin-push-token"));
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
}

public class OSNotification
{
    public OSNotificationPayload payload;
}

public class OSNotificationPayload
{
    public string title;
    public string subtitle;
    public Dictionary<string, object> additionalData;
}
