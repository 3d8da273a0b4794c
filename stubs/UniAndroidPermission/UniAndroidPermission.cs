// Stand-in for the UniAndroidPermission plugin (global namespace): the device's permission dialog always grants.
// A request shows the system dialog (the app pauses and resumes in the next frames) and the grant is kept in a file
// in Application.persistentDataPath, as the device keeps it across runs.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE,
}

public static class UniAndroidPermission
{
    static string GrantFile(AndroidPermission permission) =>
        Path.Combine(Application.persistentDataPath, "android-permission-" + permission + ".granted");

    public static bool IsPermitted(AndroidPermission permission) => File.Exists(GrantFile(permission));

    public static void RequestPermission(AndroidPermission permission, Action onAllow = null, Action onDeny = null, Action onDenyAndNeverAskAgain = null)
    {
        ServiceLoop.Post(() => Engine.Pause(true));
        ServiceLoop.Post(() =>
        {
            File.WriteAllText(GrantFile(permission), "");
            Debug.Log("[Permission] " + permission + " granted");
            Engine.Pause(false);
            onAllow?.Invoke();
        }, 2);
    }
}
