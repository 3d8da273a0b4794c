using UnityEngine;

public static class OpenStoreUtility
{
    private static string IOS_APPLE_ID = "YOUR_IOS_APPLE_ID";

    public static void OpenStoreLink()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
