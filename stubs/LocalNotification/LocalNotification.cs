// Stand-in for the Android local-notification plugin (global class LocalNotification): records and prints what it
// is sent; nothing is shown.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public static class LocalNotification
{
    static LocalNotification() { Engine.Resetting += () => Scheduled.Clear(); }

    /// <summary>The notifications scheduled and not cancelled: id -> (delay in ms, title, message).</summary>
    public static readonly Dictionary<int, (long delayMs, string title, string message)> Scheduled =
        new Dictionary<int, (long, string, string)>();

    public static void SendNotification(int id, long delayMs, string title, string message, Color32 bgColor,
        bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", string soundName = null,
        string channel = "default")
    {
        Scheduled[id] = (delayMs, title, message);
        Debug.Log("[LocalNotification] #" + id + " in " + delayMs / 1000 + " s: " + title + ": " + message);
    }

    public static void CancelNotification(int id)
    {
        Scheduled.Remove(id);
        Debug.Log("[LocalNotification] cancel #" + id);
    }
}
