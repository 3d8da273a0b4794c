// 04's live-event windows: the announcement pop-up (UI/MainMenu/AnnouncementWindow(Clone): textTitle, textMessage,
// buttonAction, buttonClose), the win-streak widget (UI/MainMenu/EventWidgetWindow(Clone)/widgetWinStreak/buttonWidget) and
// its info window (WinStreakWindow(Clone): one tier row per streak count under layoutElementContainer, buttonPlay), and
// the win-level progress bar shown over the loadout (WinLevelProgressBar(Clone): progressSlider, a checkpoint per
// milestone, buttonInfo opening WinLevelInfoWindow(Clone) whose buttonLetsGo opens the loadout).
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    static partial class EnvironmentScene
    {
        /// <summary>The event widgets beside the main menu: the win-streak widget (it hides itself when there is no
        /// win-streak event). Its view comes first on the object, before the offer widget's view that its controller's
        /// base requires, so the controller takes it.</summary>
        static void EventWidgets(Component window)
        {
            var widget = new GameObject("widgetWinStreak");
            widget.transform.SetParent(window.transform, false);
            Build.Fill(widget.AddComponent<WidgetWinStreakLayoutElementView>(), 0);
            Build.Fill(widget.AddComponent<WidgetWinStreakEventLayoutElementViewController>(), 0);
            Build.Fill(widget.GetComponent<WidgetLayoutElementView>(), 0);
        }

        static void WinStreakWindow(Component controller)
        {
            var view = controller.gameObject.AddComponent<WinStreakWindowView>();
            view.winStreakLayoutElementPrefab = WinStreakTier();
            Build.Fill(view, 0);
        }

        /// <summary>A streak tier's row: its states and one bonus (icon and amount) per reward.</summary>
        static GameObject WinStreakTier() => Build.Prefab<WinStreakLayoutElementViewController>("WinStreakTier",
            t => t.layoutElementPrefab = Build.Prefab<WinStreakBonusLayoutElementViewController>("WinStreakBonus"));

        /// <summary>The progress bar: the slider to the top milestone, a rewarded checkpoint per milestone (its rewards
        /// under rewardContainer), a small one per other win, a gown piece per milestone.</summary>
        static void WinLevelProgressBar(Component controller)
        {
            WinLevelProgressBarView(controller);
            StateButton(controller.transform, "buttonInfo", EnumButtonBehavior.PushState, EnumState.WinLevel_Info);
        }

        public static void WinLevelProgressBarView(Component controller)
        {
            var view = controller.GetComponent<WinLevelGownWindowView>();
            view.toggleGroupGift = controller.gameObject.AddComponent<ToggleGroup>();
            view.checkPointPrefab = Build.Prefab<GUIRewardedCheckPointProgress>("CheckPoint",
                c => c.rewardLayoutElementPrefab = Build.Prefab<DayCompleteRewardViewController>("RewardElement"));
            view.checkPointSmallPrefab = Build.Prefab<GUIRewardedCheckPointProgress>("CheckPointSmall");
            view.gownLevelObjects = new AnimatorOnOff[3];
            for (int i = 0; i < view.gownLevelObjects.Length; i++)
                view.gownLevelObjects[i] = Build.Object<AnimatorOnOff>("gown" + (i + 1), controller.transform, a => a.gameObject.AddComponent<Animator>());
            Build.Fill(view, 0);
        }

        static void WinLevelInfoWindow(Component controller) => Build.Fill(controller.GetComponent<WinLevelGownInfoWindowView>(), 0);
    }
}
