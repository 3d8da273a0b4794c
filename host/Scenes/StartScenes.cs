// The start scenes: the tester path (App-Dev-Setup, Announcement Date Setter), 01-Disclaimer and 03-Loading.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Dev = SOLLERIOConstants.Scenes.Developments;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Host.Scenes
{
    static class StartScenes
    {
        public static void Register()
        {
            Engine.RegisterScene(Dev.APP_SETUP, AppDevSetup);
            Engine.RegisterScene(Dev.ANNOUNCEMENT_DATE_SETTER, () =>
                new GameObject("StartupLoader").AddComponent<StartupLoader>().SceneToLoad = Prod.DISCLAIMER);
            Engine.RegisterScene(Prod.DISCLAIMER, Disclaimer);
            Engine.RegisterScene(Prod.LOADING, Loading);
        }

        /// <summary>The tester picks an environment: Canvas/uiSelectAppEnv/button{Development,Sandbox,Staging,Production}; with
        /// the debugger on (the default), ProjectContext/CheatScript(Clone)/buttonLevelSelect (the top-right corner) stays over every
        /// later scene.</summary>
        static void AppDevSetup()
        {
            Build.Context(typeof(AppDevSetupInstaller));
            Build.MainCamera();
            Build.Object<AppDevSetupSceneController>("Canvas", null, c =>
            {
                c.gameObject.AddComponent<Canvas>();
                // The cheats of the debug panel (SROptions) and the analytics panel one of them opens; the cheat script
                // prefab, kept over every scene of a tester's run, holds the debug level select: its buttonLevelSelect opens
                // Choose Level through the loading screen (ButtonDebugLevelSelect.OnClicked).
                c.cheatMediatorPrefab = Build.Prefab<Fentaza.Dreamscapes.SRDebuggerCheatMediator>("CheatMediator");
                Engine.RegisterPrefab("Services/Canvas Analytics", () =>
                    Build.Object<CanvasAnalytics>("Canvas Analytics", null, a => a.gameObject.AddComponent<Canvas>()).gameObject);
                c.cheatScriptPrefab = Engine.Prefab(() =>
                {
                    var go = new GameObject("CheatScript");
                    go.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay; // sized to the screen before its button is placed
                    GameObject levelSelect = Build.Child(go.transform, "buttonLevelSelect").gameObject;
                    levelSelect.AddComponent<Image>();
                    // In the screen's top-right corner (as SRDebugger's trigger is in the top-left), out of the play area.
                    var corner = (RectTransform)levelSelect.transform;
                    corner.anchorMin = corner.anchorMax = corner.pivot = Vector2.one;
                    corner.sizeDelta = new Vector2(120f, 120f);
                    corner.anchoredPosition = Vector2.zero;
                    Inspector.Wire(levelSelect.AddComponent<Button>().onClick, levelSelect.AddComponent<ButtonDebugLevelSelect>(), nameof(ButtonDebugLevelSelect.OnClicked));
                    return go;
                });
                c.canvasSaveLoadIndicatorPrefab = Build.Prefab<Fentaza.Dreamscapes.CanvasSaveIndicator>("CanvasSaveIndicator",
                    s => s.gameObject.AddComponent<Canvas>().enabled = false);
            });
        }

        /// <summary>The controller on Canvas; its windows are Canvas/&lt;field name&gt; (disclaimerWindow/okButton, ...).</summary>
        static void Disclaimer()
        {
            Build.Context();
            Build.MainCamera();
            Build.Object<DisclaimerSceneController>("Canvas", null, c =>
            {
                c.gameObject.AddComponent<Canvas>();
                c.changeLanguageWindow = Build.Object<UIChangeLanguageWindow>("changeLanguageWindow", c.transform, Services.LanguageRows);
                // Its OK and close buttons also hide it (persistent OnClick calls).
                Inspector.Wire(c.changeLanguageWindow.buttonOK.onClick, c.changeLanguageWindow.gameObject, nameof(GameObject.SetActive), false);
                Inspector.Wire(c.changeLanguageWindow.buttonClose.onClick, c.changeLanguageWindow.gameObject, nameof(GameObject.SetActive), false);
            });
        }

        /// <summary>Loaded over the current scene: the loading view with one tip, then the target scene.</summary>
        static void Loading()
        {
            var installer = Build.Context(typeof(LoadingSceneInstaller)).GetComponent<LoadingSceneInstaller>();
            installer.loadingViewController = Build.Object<LoadingViewController>("LoadingCanvas", null, v => v.gameObject.AddComponent<Canvas>());
            installer.tipsSettings = new TipsSystem.Settings
            {
                tipsPrefabs = new List<BasicTips>
                {
                    Tip<BasicTips>("BasicTips", "Match four tiles in a row to make a striped tile."),
                    Tip<AnnouncementTips>("AnnouncementTips", "Check the garden every day for news."),
                },
            };
            Build.Object<AsyncSceneLoader>("AsyncSceneLoader");
        }

        static BasicTips Tip<T>(string name, string text) where T : BasicTips =>
            Build.Prefab<T>(name, t => t.gameObject.AddComponent<Text>().text = text).GetComponent<BasicTips>();
    }
}
