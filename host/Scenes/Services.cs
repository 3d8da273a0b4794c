// The services' parts of the scenes, as their prefabs hold them: the settings window of 04 (toggleMusic, toggleSFX,
// buttonLanguage, buttonFacebook with textFacebook, buttonClose; its LoginFacebookViewController), the language window
// of 04 (rows LanguageRow(Clone), buttonOK, buttonClose), the cloud-save conflict window of 02 and 04
// (buttonKeepLocal, buttonLoadCloud) and the Facebook login of the splash; in 05 the HUD's settings panel
// (CanvasPauseGame: Toggle Music, Toggle SFX); the scenes' music. Texts are I2 terms (src/Resources/I2Languages Sources/services.json).
using System.Reflection;
using Dreamscapes.UI;
using Fentaza.Dreamscapes.Audio;
using Fentaza.Dreamscapes.UI;
using I2.Loc;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host.Scenes
{
    static class Services
    {
        /// <summary>The windows of 04's settings: the language window first, as the settings window injects it.</summary>
        public static WindowStruct?[] Settings() => new[]
        {
            UiFramework.Window(typeof(UIChangeLanguageWindow), "ChangeLanguageWindow", EnumState.ChangeLanguage, behavior: EnumWindowBehavior.Overlay, setup: ChangeLanguageWindow),
            UiFramework.Window(typeof(SettingsWindowViewController), "SettingsWindow", EnumState.Settings, behavior: EnumWindowBehavior.Overlay, setup: SettingsWindow),
            CloudSaveWindow(),
        };

        public static WindowStruct? CloudSaveWindow() =>
            UiFramework.Window(typeof(CloudSaveSynchronizationWindowViewController), "CloudSaveWindow", EnumState.Cloud_Save_Synchronization,
                setup: c => Label(c.transform, "textTitle", "UI-new/cloud-save/window/title"));

        /// <summary>The splash's Facebook button fires LoginFacebookSignal; this listens to it.</summary>
        public static void FacebookLogin() => Build.Object<LoginFacebookViewController>("LoginFacebook");

        static void SettingsWindow(Component window)
        {
            var settings = (SettingsWindowViewController)window;
            Label(window.transform, "textTitle", "UI-new/settings/window/title");
            settings.toggleMusic = Toggle(window.transform, "toggleMusic");
            settings.toggleSFX = Toggle(window.transform, "toggleSFX");
            Label(settings.toggleMusic.transform, "label", "UI-new/settings/label/music");
            Label(settings.toggleSFX.transform, "label", "UI-new/settings/label/sfx");
            Build.Object<LoginFacebookViewController>("loginFacebook", window.transform);
        }

        static void ChangeLanguageWindow(Component window)
        {
            Build.Bound(window);
            LanguageRows((UIChangeLanguageWindow)window);
        }

        /// <summary>A language window's toggle group and its row prefab (LanguageRow(Clone)), in 01 and 04.</summary>
        internal static void LanguageRows(UIChangeLanguageWindow language)
        {
            language.toggleLanguageGroup = language.gameObject.AddComponent<ToggleGroup>();
            language.changeLanguageLayoutElementPrefab = Build.Prefab<UIChangeLanguageLayoutElement>("LanguageRow",
                row => row.toggleLanguage = row.gameObject.AddComponent<Toggle>());
        }

        /// <summary>05's settings panel, the legacy pause menu: its toggles' persistent OnValueChanged calls ToggleMusic and
        /// ToggleSfx.</summary>
        public static void PauseGame() => Build.Object<CanvasPauseGame>("CanvasPauseGame", null, pause =>
        {
            pause.gameObject.AddComponent<Canvas>();
            pause.toggleMusic = Toggle(pause.transform, "Toggle Music");
            pause.toggleSFX = Toggle(pause.transform, "Toggle SFX");
            Inspector.Wire(pause.toggleMusic.onValueChanged, pause, nameof(CanvasPauseGame.ToggleMusic));
            Inspector.Wire(pause.toggleSFX.onValueChanged, pause, nameof(CanvasPauseGame.ToggleSfx));
        });

        /// <summary>The scene's music on its sound hub: the clip on the music source starts with the scene (null: none),
        /// BGMManager's clips, named after their fields, play on its transitions.</summary>
        public static void Music(AudioControlManager audio, string sceneClip = null)
        {
            BGMManager bgm = audio.bgmManager;
            bgm.musicSource.loop = true;
            if (sceneClip != null) bgm.musicSource.clip = Resources.Load<AudioClip>("Audio/" + sceneClip);
            foreach (FieldInfo f in typeof(BGMManager).GetFields())
                if (f.FieldType == typeof(AudioClip)) f.SetValue(bgm, Resources.Load<AudioClip>("Audio/" + f.Name));
        }

        /// <summary>A toggle with its ON/OFF label.</summary>
        static Toggle Toggle(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            var toggle = go.AddComponent<Toggle>();
            var text = new GameObject("textState").AddComponent<Text>();
            text.transform.SetParent(go.transform, false);
            go.AddComponent<ChangeTextOnToggle>().toggleText = text;
            return toggle;
        }

        internal static void Label(Transform parent, string name, string term)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.AddComponent<Text>();
            go.AddComponent<Localize>().mTerm = term;
        }
    }
}
