// 07-Match-Three-Event: 05's board and systems (MatchThreeScene.BuildLevel) with the periodic challenge's parts: the event
// header (its life bar), the event loadout for a retry, the win result with the level's rewards and the challenge's
// progress (UI/MatchThree/ResultEventWindow(Clone)/buttonBackToEnvironment back to 06), the lose window shown with the
// retry loadout of a loss (LoseEventWindow(Clone)/buttonBackToEnvironment back to 06) and the play-on confirmation
// showing the tries left (ConfirmPlayOnEventWindow(Clone)).
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Prod = SOLLERIOConstants.Scenes.Productions;

namespace Host.Scenes
{
    public static partial class MatchThreeScene
    {
        public static void RegisterEvent() => Engine.RegisterScene(Prod.GAMEPLAY_EVENT, () => BuildLevel(Prod.GAMEPLAY_EVENT));

        internal static void EventHeader(Component header)
        {
            if (!(header is HeaderUIEventViewController h)) return;
            h.gameObject.AddComponent<CanvasGroup>();
            h.lifeBarViewController = Build.Object<LifeBarViewController>("lifeBar", h.transform,
                b => b.lifeLayoutElementPrefab = Build.Prefab<LifeBarLayoutElementViewController>("LifeElement"));
        }

        static WindowStruct? EventResultWindow(string scene) => scene == Prod.GAMEPLAY ? null : UiFramework.Window(typeof(CanvasGUIResultEvent),
            "ResultEventWindow", EnumState.MatchThree_Result, setup: c =>
            {
                var result = (CanvasGUIResultEvent)c;
                result.progressBarWCheckPoints = ProgressBar(c.transform);
                result.rewardLayoutElementPrefab = Build.Prefab<DayCompleteRewardViewController>("RewardElement");
                result.giftBoxImageSetter = Build.Object<ImageVariantSetter>("giftBox", c.transform, g => g.gameObject.AddComponent<UnityEngine.UI.Image>());
            });

        static WindowStruct? EventLoseWindow(string scene) => scene == Prod.GAMEPLAY ? null : UiFramework.Window(typeof(CanvasGUILoseEventViewController),
            "LoseEventWindow", EnumState.Generic_Loadout, setup: c =>
            {
                Inspector.Wire(c.GetComponent<UIWindowBehaviour>().onWindowActive, c, nameof(CanvasGUILoseEventViewController.ShowLoseWindow));
                var view = c.GetComponent<CanvasGUILoseEventView>();
                view.progressBarWCheckPoints = ProgressBar(c.transform);
                Build.Fill(view, 0);
                Build.Bound(c);
            });

        static WindowStruct? EventConfirmPlayOnWindow(string scene) => scene == Prod.GAMEPLAY ? null : UiFramework.Window(
            typeof(CanvasGUIConfirmPlayOnEventViewController), "ConfirmPlayOnEventWindow", EnumState.Modal, behavior: EnumWindowBehavior.Overlay, setup: c =>
            {
                var view = c.GetComponent<CanvasGUIConfirmPlayOnEventView>();
                view.flagLayoutElementPrefab = Build.Prefab<LifeBarLayoutElementViewController>("Flag");
                Build.Fill(view, 0);
                Build.Bound(c);
            });

        /// <summary>The challenge's progress: a checkpoint per challenge level, with its rewards.</summary>
        internal static GUIProgressBarWithCheckPoints ProgressBar(Transform window) => Build.Object<GUIProgressBarWithCheckPoints>("progressBar", window,
            p => p.checkPointPrefab = Build.Prefab<GUIRewardedCheckPointProgress>("CheckPoint",
                c => c.rewardLayoutElementPrefab = Build.Prefab<DayCompleteRewardViewController>("RewardElement")));
    }
}
