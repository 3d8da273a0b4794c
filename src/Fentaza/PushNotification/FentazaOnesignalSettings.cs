/*
 * Holds OneSignal push configuration (app ID, Google project number, Android icons and background
 * colour) as a Unity asset and exposes the two ID strings through static getters. Both getters go
 * through one lazily loaded shared instance.
 */
using UnityEngine;

namespace Fentaza.PushNotification
{

    public class FentazaOnesignalSettings : ScriptableObject
    {

        /// <summary>
        /// Must match the asset's file name without extension, since Resources.Load looks the asset
        /// up by this name.
        /// </summary>
        private const string fentazaOnesignalSettingsAssetName = "OnesignalSettings";
        private const string fentazaOnesignalSettingsPath = "Fentaza Configuration/Resources";
        private const string fentazaPlatformSettingsAssetExtension = ".asset";
        private static FentazaOnesignalSettings _instance;

        [Header("Icon Setup")]
        [SerializeField]
        Texture Icon36x36;
        [SerializeField]
        Texture Icon24x24;
        [SerializeField]
        Texture Icon48x48;
        [SerializeField]
        Texture Icon72x72;
        [SerializeField]
        Texture BigIcon;

        [SerializeField]
        private string _onesignalAppId = string.Empty;

        [SerializeField]
        private string _googleDevelopersProjectNumber = string.Empty;

        [Header("Android")]
        [SerializeField]
        Color notificationBackgroundColor = Color.white;

        /// <summary>
        /// Loads the asset from a Resources folder on first access and caches it; if none is found,
        /// an in-memory default is created, so callers get empty strings rather than null.
        /// </summary>
        private static FentazaOnesignalSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Resources.Load(fentazaOnesignalSettingsAssetName) as FentazaOnesignalSettings;

                    if (_instance == null)
                    {
                        _instance = CreateInstance<FentazaOnesignalSettings>();
                    }
                }
                return _instance;
            }
        }

        public static string OnesignalAppId
        {
            get { return Instance._onesignalAppId; }
        }

        public static string GoogleDevelopersProjectNumber
        {
            get { return Instance._googleDevelopersProjectNumber; }
        }

        private static void DirtyEditor()
        {

        }
    }
}
