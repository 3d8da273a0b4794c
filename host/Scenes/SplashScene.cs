// 02-Splash: its installers, the splash controller and its UI windows: the main menu (loading bar, info text, Play and
// Facebook buttons: UI/Splash/MainMenuWindow(Clone)/playButton), the error modal (its buttons are made from the Yes/No
// prefabs under buttonContainer, after its fixed Spacer), update required and the intro cutscene
// (UI/Splash/IntroCutsceneWindow(Clone)/buttonNext); the Facebook login's windows: reward
// (UI/Splash/RewardWindow(Clone)/buttonClaim), notice and cloud-save conflict.
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes.UI;
using RedBlueGames.Tools.TextTyper;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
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
                        // The container's fixed first child, which ClearButtons keeps: the buttons follow it.
                        modal.buttonContainer = Build.Child(modal.transform, "buttonContainer");
                        Build.Child(modal.buttonContainer, "Spacer");
                    }),
                UiFramework.Window(typeof(UIWindowBehaviour), "UpdateRequiredWindow", EnumState.Splash_Update_Required),
                UiFramework.Window(typeof(ViewIntroCutscene), "IntroCutsceneWindow", EnumState.Splash_IntroCutscene, setup: IntroCutscene),
                UiFramework.Window(typeof(RewardWindowViewController), "RewardWindow", EnumState.MainMenu_Reward, behavior: EnumWindowBehavior.Overlay,
                    setup: c => ((RewardWindowViewController)c).rewardElementPrefab = Build.Prefab<DayCompleteRewardViewController>("RewardElement")),
                UiFramework.Window(typeof(ModalWindowViewController), "NoticeWindow", EnumState.Modal, behavior: EnumWindowBehavior.Overlay),
                Services.CloudSaveWindow()));
            Build.Object<NewSplashController>("NewSplashController");
            Services.FacebookLogin();
        }

        /// <summary>The intro as its prefab's inspector sets it: the window showing runs Show, Next runs ChangeStory; the text
        /// animator types into its own Text with a TextTyper; three story pages (blank art) that the I2 terms
        /// IntroCutscene/...-&lt;page&gt; fill.</summary>
        static void IntroCutscene(Component window)
        {
            var intro = (ViewIntroCutscene)window;
            Inspector.Wire(intro.GetComponent<UIWindowBehaviour>().onWindowActive, intro, nameof(ViewIntroCutscene.Show));
            intro.buttonNext = new GameObject("buttonNext").AddComponent<Button>();
            intro.buttonNext.transform.SetParent(intro.transform, false);
            Inspector.Wire(intro.buttonNext.onClick, intro, nameof(ViewIntroCutscene.ChangeStory));
            intro.textDialogueAnimator = Build.Object<TextDialogueAnimatorIntro>("textDialogueAnimator", intro.transform,
                a => a.textDialogue = a.gameObject.AddComponent<TextTyper>().GetComponent<Text>());
            intro.storyIntroCutsceneDatas = Enumerable.Range(1, 3).Select(page => new IntroCutsceneData
            {
                cutsceneSprite = Resources.Load<Sprite>("IntroCutscene/Story " + page),
                cutsceneDialogues = new List<string>(),
            }).ToArray();
        }
    }
}
