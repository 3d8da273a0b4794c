// 02-Splash: its installers, the splash controller and its UI windows (main menu with Play, error modal, update
// required, intro cutscene); the splash issue completes them. Types not in the build yet are named by string.
using Fentaza.Dreamscapes.UI;
using UnityEngine.StandIn;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Host.Scenes
{
    static class SplashScene
    {
        public static void Register() => Engine.RegisterScene(Prod.SPLASH, Build02);

        static void Build02()
        {
            var context = Build.Context(typeof(SplashInstaller), Build.GameType("InitialLoadInstaller"));
            Build.MainCamera();
            UiFramework.Add(context, Prod.SPLASH, EnumState.MainMenu, UiFramework.Group("Splash",
                UiFramework.Window(Build.GameType("SplashMainMenuViewController"), "MainMenuWindow", EnumState.MainMenu, true),
                UiFramework.Window(Build.GameType("SplashModalWindowViewController"), "ModalWindow", EnumState.Splash_Modal,
                    behavior: EnumWindowBehavior.Overlay),
                UiFramework.Window(typeof(UIWindowBehaviour), "UpdateRequiredWindow", EnumState.Splash_Update_Required),
                UiFramework.Window(Build.GameType("ViewIntroCutscene"), "IntroCutsceneWindow", EnumState.Splash_IntroCutscene)));
            Build.Object(Build.GameType("Fentaza.Dreamscapes.UI.NewSplashController"), "NewSplashController");
        }
    }
}
