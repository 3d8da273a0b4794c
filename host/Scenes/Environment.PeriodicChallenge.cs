// 04's periodic-challenge parts: the challenge widget (UI/MainMenu/PeriodicChallengeWidgetWindow(Clone)/widgetPeriodicChallenge/
// buttonWidget, hidden without a loaded challenge), the challenge window with its banner and timer
// (UI/MainMenu/PeriodicChallengeWindow(Clone): buttonLetsGo, buttonOK, buttonClose) and the level download's pending and
// failed windows (DownloadingLevelsWindow(Clone), DownloadingLevelsFailedWindow(Clone)/okButton).
using Fentaza.Dreamscapes.UI;
using UnityEngine;

namespace Host.Scenes
{
    static partial class EnvironmentScene
    {
        static WindowStruct? PeriodicChallengeWidgetWindow() => UiFramework.Window(typeof(UIWindowBehaviour), "PeriodicChallengeWidgetWindow",
            EnumState.MainMenu, true, EnumWindowBehavior.Overlay, Hud(440f, -300f, PeriodicChallengeWidget));

        /// <summary>The widget as its prefab holds it: the event view first (the one the controller finds), then the
        /// controller with the plain widget view it requires.</summary>
        static void PeriodicChallengeWidget(Component window)
        {
            var view = Build.Object<WidgetEventLayoutElementView>("widgetPeriodicChallenge", window.transform);
            view.gameObject.AddComponent<WidgetPeriodicChallengeLayoutElementViewController>();
            Build.Fill(view.GetComponent<WidgetLayoutElementView>(), 0);
        }

        static WindowStruct? PeriodicChallengeWindow() => UiFramework.Window(typeof(PeriodicChallengeWindowViewController), "PeriodicChallengeWindow",
            EnumState.PeriodicChallenge, behavior: EnumWindowBehavior.Overlay);

        static WindowStruct? DownloadingLevelsWindow() => UiFramework.Window(typeof(DownloadingLevelsViewController), "DownloadingLevelsWindow",
            EnumState.DownloadPeriodicChallengeLevelPending, behavior: EnumWindowBehavior.Overlay);

        static WindowStruct? DownloadingLevelsFailedWindow() => UiFramework.Window(typeof(DownlaadingLevelsFailedWindowViewController),
            "DownloadingLevelsFailedWindow", EnumState.DownloadPeriodicChallengeLevelFailed, behavior: EnumWindowBehavior.Overlay);
    }
}
