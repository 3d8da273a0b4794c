// "Choose Level" (development): the debug level select. The main menu's Play (CanvasMainMenu/buttonPlay) plays its
// closing animation, then the level picker shows a page of level buttons over Resources "Data/LevelData/"
// (CanvasChooseLevel/buttonLevelParent/ButtonChooseLevel(Clone)[i], pages with buttonPrev/buttonNext; buttonBack brings the
// menu back, its Play on again); a level opens
// the legacy loadout, whose Play (CanvasLoadout/panelLoadout/buttonPlay) loads 05 with the level at once; a booster the
// player has none of opens CanvasLoadout/panelNotEnoughBooster (buttonBuy buys a pack for coins, buttonClose).
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Dev = SOLLERIOConstants.Scenes.Developments;

namespace Host.Scenes
{
    static class ChooseLevelScene
    {
        public static void Register() => Engine.RegisterScene(Dev.CHOOSE_LEVEL, BuildScene);

        static void BuildScene()
        {
            Build.Context(typeof(ChooseSceneInstaller));
            Build.MainCamera();

            CanvasLoadoutBooster loadout = Build.Object<CanvasLoadoutBooster>("CanvasLoadout", null, l =>
            {
                l.gameObject.AddComponent<Canvas>().enabled = false;
                l.panelNotEnoughBooster = Build.Object<PanelNotEnoughBooster>("panelNotEnoughBooster", l.transform, p =>
                {
                    p.buttonBuy = Button(p.transform, "buttonBuy", p, nameof(PanelNotEnoughBooster.ClickBuyButton));
                    Button(p.transform, "buttonClose", p, nameof(PanelNotEnoughBooster.Close));
                });
                l.panelLoadout = new GameObject("panelLoadout");
                l.panelLoadout.transform.SetParent(l.transform, false);
                l.boosterData = new List<BoosterData> { MatchThreeScene.Booster("Stripe Area"), MatchThreeScene.Booster("Rainbow") };
                l.toggleBoosters = l.boosterData.Select(b => Build.Object<ToggleBooster>(b.name, l.panelLoadout.transform, t =>
                {
                    t.gameObject.AddComponent<Toggle>();
                    t.boosterData = b;
                    t.panelNotEnoughBooster = l.panelNotEnoughBooster;
                })).ToArray();
                Button(l.panelLoadout.transform, "buttonPlay", l, nameof(CanvasLoadoutBooster.ClickPlayButton));
                Button(l.panelLoadout.transform, "buttonClose", l, nameof(CanvasLoadoutBooster.Close));
            });
            Build.Bound(loadout);

            CanvasChooseLevel picker = Build.Object<CanvasChooseLevel>("CanvasChooseLevel", null, c =>
            {
                c.gameObject.AddComponent<Canvas>().enabled = false;
                c.gameObject.AddComponent<Animator>();
                c.blurEffect = c.gameObject.AddComponent<SuperBlur.SuperBlurFast>();
                c.buttonChooseLevelPrefab = Build.Prefab<ButtonChooseLevel>("ButtonChooseLevel", b =>
                {
                    b.gameObject.AddComponent<Image>();
                    b.gameObject.AddComponent<Button>();
                    b.gameObject.AddComponent<Animator>();
                });
                c.buttonPrev = Button(c.transform, "buttonPrev", c, nameof(CanvasChooseLevel.PrevPage), false);
                c.buttonNext = Button(c.transform, "buttonNext", c, nameof(CanvasChooseLevel.NextPage), false);
                Button(c.transform, "buttonBack", c, nameof(CanvasChooseLevel.BackToMainMenu));
            });

            // The menu's clip: its intro, then out (On false) and in again (On true), each ending in OnMainMenuAnimationEnd.
            AnimatorControllers.Define("MainMenu", Clip("Intro", "Shown"), new AnimatorState("Shown"),
                Clip("Out", "Hidden", false, "Shown"), new AnimatorState("Hidden"), Clip("In", "Shown", true, "Hidden"));
            Build.Object<CanvasMainMenu>("CanvasMainMenu", null, m =>
            {
                m.gameObject.AddComponent<Canvas>();
                Animator animator = m.gameObject.AddComponent<Animator>();
                animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("MainMenu");
                animator.SetBool("On", true);
                Object.Destroy(picker._mainMenuAnimator.gameObject);
                picker._mainMenuAnimator = animator;
                m.canvasSelectLevel = picker;
                m.buttonPlay = Button(m.transform, "buttonPlay", m, nameof(CanvasMainMenu.Play));
                // The picker's Back turns the menu's Play on again (Play turned it off), for the menu's next Play.
                Inspector.Wire(picker.transform.Find("buttonBack").GetComponent<Button>().onClick, m.buttonPlay, "set_interactable", true);
                m.buttonPlay.gameObject.SetActive(false);
                m.particlePlayButton = new GameObject("particlePlayButton");
                m.particlePlayButton.transform.SetParent(m.transform, false);
                m.particlePlayButton.SetActive(false);
            });
        }

        static AnimatorState Clip(string name, string next, bool? on = null, string from = null)
        {
            var state = new AnimatorState(name, 0.5f) { next = next, from = from };
            if (on.HasValue)
            {
                state.boolParam = "On";
                state.boolValue = on.Value;
            }
            state.events.Add(new KeyValuePair<float, string>(0.5f, "OnMainMenuAnimationEnd"));
            return state;
        }

        /// <summary>A button with its persistent OnClick call, as the scene stores it: the named method of target
        /// (none when the code adds its own listener).</summary>
        static Button Button(Transform parent, string name, Component target, string method, bool persistent = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            if (persistent) Inspector.Wire(button.onClick, target, method);
            return button;
        }
    }
}
