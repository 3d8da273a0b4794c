// 02-Splash: its installers, the splash controller and its UI windows: the main menu (loading bar, info text, Play and
// Facebook buttons: UI/Splash/MainMenuWindow(Clone)/playButton), the error modal (its buttons are made from the Yes/No
// prefabs under buttonContainer), update required and the intro cutscene.
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Host.Scenes
{
    static class SplashScene
    {
        public static void Register() => Engine.RegisterScene(Prod.SPLASH, Build02);

        static void Build02()
        {
            var context = Build.Context(typeof(SplashInstaller), typeof(InitialLoadInstaller));
            Build.MainCamera();
            UiFramework.Add(context, Prod.SPLASH, EnumState.MainMenu, UiFramework.Group("Splash",
                UiFramework.Window(typeof(SplashMainMenuViewController), "MainMenuWindow", EnumState.MainMenu, true),
                UiFramework.Window(typeof(SplashModalWindowViewController), "ModalWindow", EnumState.Splash_Modal,
                    behavior: EnumWindowBehavior.Overlay, setup: c =>
                    {
                        var modal = (SplashModalWindowViewController)c;
                        modal.buttonYesPrefab = Build.Prefab<SplashModalButtonViewController>("ButtonYes");
                        modal.buttonNoPrefab = Build.Prefab<SplashModalButtonViewController>("ButtonNo");
                    }),
                UiFramework.Window(typeof(UIWindowBehaviour), "UpdateRequiredWindow", EnumState.Splash_Update_Required),
                UiFramework.Window(typeof(ViewIntroCutscene), "IntroCutsceneWindow", EnumState.Splash_IntroCutscene)));
            Build.Object<NewSplashController>("NewSplashController");
        }
    }
}
