// 05-Match-Three: the lose path's windows (out of moves, advice, quit confirm), the how-to-play pages and the overlay of
// a level's scripted tutorial steps, with the buttons their inspectors wire.
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static partial class MatchThreeScene
    {
        /// <summary>Out of moves: the goals left, "+moves" and the cost on buttonPlayOn (the window's own listener);
        /// buttonClose gives up (OnBackButtonPressed).</summary>
        static void OutOfMovesWindow(Component c)
        {
            var window = (GUIPanelPlayOn)c;
            window.goalPanelPrefab = Build.Prefab<GUIPanelGoalIntro>("PanelGoalIntro");
            window.playOnBoosterPrefab = Build.Prefab<GUIPanelPlayOnBooster>("PlayOnBooster");
            Button(window, "buttonClose", nameof(GUIPanelPlayOn.OnBackButtonPressed));
        }

        /// <summary>Advice after repeated losses: buttonBuy buys or uses the booster, buttonClose declines (Close(false)).</summary>
        static void AdviceWindow(Component c)
        {
            Build.Bound(c);
            Button(c, "buttonBuy", nameof(CanvasGUIAdviceWindow.ClickBuyButton));
            Inspector.Wire(Child<Button>(c.transform, "buttonClose").onClick, c, nameof(CanvasGUIAdviceWindow.Close), false);
        }

        /// <summary>Quit confirm: the goals left; buttonQuit gives the level up, buttonClose goes back to it.</summary>
        static void QuitWindow(Component c)
        {
            Build.Bound(c);
            ((CanvasGUIQuitMatchThree)c).goalPanelPrefab = Build.Prefab<GUIPanelGoalIntro>("PanelGoalIntro");
            Button(c, "buttonQuit", nameof(CanvasGUIQuitMatchThree.QuitMatchThree));
            Button(c, "buttonClose", nameof(CanvasGUIQuitMatchThree.Close));
            // Hidden another way (the back button pops its state), it closes as its buttonClose does: the game goes on.
            Inspector.Wire(c.GetComponent<UIWindowBehaviour>().onWindowInactive, c, nameof(CanvasGUIQuitMatchThree.Close));
        }

        /// <summary>How to play: a page per entity of the level (the window pages itself); buttonClose closes it.</summary>
        static void HowToPlayWindow(Component c)
        {
            Build.Bound(c);
            Button(c, "buttonClose", nameof(CanvasGUITutorial.Close));
        }

        /// <summary>The HUD's "?" (how to play) and the settings menu's quit, locked until the level's tutorial part has
        /// ended (its pages and scripted steps done).</summary>
        static void HudButtons(CanvasGUIGame hud)
        {
            hud.tutorialButton = Button(hud, "tutorialButton", nameof(CanvasGUIGame.ShowTutorial));
            Button(hud, "buttonQuit", nameof(CanvasGUIGame.QuitGame)).gameObject.AddComponent<DisableInteractableOnTutorial>();
        }

        /// <summary>The overlay of a scripted tutorial step: a see-through mask over each cell the step names.</summary>
        static void TutorialStepOverlay()
        {
            Build.Bound(Build.Object<CanvasTutorialStep>("CanvasTutorialStep", null, c =>
            {
                c.gameObject.AddComponent<Canvas>().enabled = false;
                c.transparentMaskPrefab = Build.Prefab<MaskPositionAdjuster>("TransparentMask");
            }));
        }
    }
}
