/*
 * Wraps Android Java calls through Unity's JNI bridge to read the OS API level, check a runtime
 * permission, ask whether a rationale should be shown, and open the app's system settings page.
 * Every method first checks Application.isEditor and, in the editor, returns a fixed value or does
 * nothing, so editor play never reaches the Java calls. The permission and settings methods reach
 * the running activity through the static UnityPlayer.currentActivity field.
 */
using UnityEngine;

public static class AndroidPermissionChecker
{
    public static int GetAPILevel()
    {
        if (Application.isEditor == false)
        {
            using (AndroidJavaClass buildVersion = new AndroidJavaClass("android.os.Build$VERSION"))
            {
                // SDK_INT is the Android build level of the device, e.g. 23 on Android 6.0, where
                // runtime permissions begin.
                int sdk = buildVersion.GetStatic<int>("SDK_INT");
                return sdk;
            }
        }
        else
        {
            return 0;
        }
    }

    public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";

    public static bool CheckPermission(string permission)
    {
        if (Application.isEditor == false)
        {
            AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass contextCompatClass = new AndroidJavaClass("android.support.v4.content.ContextCompat");
            int intPermission = contextCompatClass.CallStatic<int>("checkSelfPermission", unityActivity, permission);
            // checkSelfPermission returns PackageManager.PERMISSION_GRANTED, which is 0, or
            // PERMISSION_DENIED, which is -1, so only 0 maps to true.
            return intPermission == 0;
        }
        else
        {
            // The editor reports every permission as granted.
            return true;
        }
    }

    public static bool ShouldShowPermissionRationale(string permission)
    {
        if (Application.isEditor == false)
        {
            AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass activityCompatClass = new AndroidJavaClass("android.support.v4.app.ActivityCompat");
            // True when the user has denied the permission before but has not chosen not to be
            // asked again.
            return activityCompatClass.CallStatic<bool>("shouldShowRequestPermissionRationale", unityActivity, permission);
        }
        else
        {
            return false;
        }
    }

    public static void GoToSettings(string bundleIdentifier)
    {
        if (Application.isEditor == false)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", "android.settings.APPLICATION_DETAILS_SETTINGS");
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            // The package: URI built from the identifier selects which app's details screen opens,
            // so the identifier has to be the installed package name.
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromParts", "package", bundleIdentifier, null);
            intentObject.Call<AndroidJavaObject>("setData", uriObject);

            AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject unityActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            unityActivity.Call("startActivity", intentObject);
        }
    }
}
