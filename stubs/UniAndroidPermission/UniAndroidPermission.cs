// Stand-in for the UniAndroidPermission plugin (global namespace): every Android permission is granted.
using System;
using UnityEngine;

public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE,
}

public static class UniAndroidPermission
{
    public static bool IsPermitted(AndroidPermission permission) => true;

    public static void RequestPermission(AndroidPermission permission, Action onAllow = null, Action onDeny = null, Action onDenyAndNeverAskAgain = null)
    {
        Debug.Log("[Permission] " + permission + " granted");
        onAllow?.Invoke();
    }
}
