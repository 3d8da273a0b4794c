// 06-Periodic-Challenge-Menu, the current periodic challenge's map: its SceneContext (PeriodicChallengeInstaller binds the
// challenge level the player is on, UIFrameworkInstaller), the menu's starter (an empty life opens the lives window) and
// expiry watch, and its windows: UI/PeriodicChallengeMenu/HeaderWindow(Clone) (life bar or regen countdown in
// lifeTimerContainer, labelCoin, labelEventCountdown), FooterWindow(Clone) (labelLevel, buttonLevel opening the event's
// loadout, buttonBackToEnvironment), LoadoutWindow(Clone) (the event loadout with its progress bar; buttonPlay loads
// 07-Match-Three-Event; a booster's "+" opens MoreHammerWindow(Clone), the pack offer), LivesWindow(Clone) (buyButton refills the challenge's tries for coins, or opens the coin shop
// IAPShopWindow(Clone) when they are short), RewardWindow(Clone) and ModalWindow(Clone).
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Host.Scenes
{
    public static class PeriodicChallengeMenuScene
    {
        public static void Register() => Engine.RegisterScene(Prod.MAIN_MENU_EVENT, Build06);

        static void Build06()
        {
            var context = Build.Context(typeof(PeriodicChallengeInstaller));
            Build.MainCamera();
            UiFramework.Add(context, Prod.MAIN_MENU_EVENT, EnumState.MainMenu, UiFramework.Group("PeriodicChallengeMenu",
                UiFramework.Window(typeof(HeaderUIEventViewController), "HeaderWindow", EnumState.MainMenu, true, EnumWindowBehavior.Overlay, Header),
                UiFramework.Window(typeof(FooterUIEventViewController), "FooterWindow", EnumState.MainMenu, true),
                UiFramework.Window(typeof(CanvasGUILoadoutEvent), "LoadoutWindow", EnumState.Generic_Loadout, behavior: EnumWindowBehavior.Overlay, setup: Loadout),
                UiFramework.Window(typeof(LivesEventViewController), "LivesWindow", EnumState.Lives, behavior: EnumWindowBehavior.Overlay),
                UiFramework.Window(typeof(UIWindowBehaviour), "RewardWindow", EnumState.MainMenu_Reward, behavior: EnumWindowBehavior.Overlay),
                EnvironmentScene.ShopWindow(), MatchThreeScene.MoreHammerWindow(),
                UiFramework.Window(typeof(ModalWindowViewController), "ModalWindow", EnumState.Modal, behavior: EnumWindowBehavior.Overlay)));
            Build.Object<PeriodicChallengeMenuIniator>("PeriodicChallengeMenuIniator");
            Build.Object<PeriodicChallengeTimeChecker>("PeriodicChallengeTimeChecker");
        }

        /// <summary>The header's life bar (one element per try) and its canvas group.</summary>
        static void Header(Component header) => MatchThreeScene.EventHeader(header);

        /// <summary>The garden's loadout, with the event's progress bar: a checkpoint per challenge level.</summary>
        static void Loadout(Component window)
        {
            EnvironmentScene.Loadout(window);
            ((CanvasGUILoadoutEvent)window).progressBarPlayerProgress = MatchThreeScene.ProgressBar(window.transform);
        }
    }
}
