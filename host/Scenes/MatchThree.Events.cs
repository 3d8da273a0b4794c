// 05's live-event parts: the win-streak effect and the lose-confirmation window (added by MatchThreeWinStreakRewardSystem
// when a streak tier was granted: UI/WinStreakLoseConfirmWindow(Clone) with buttonClose, buttonKeepPlaying; its own state,
// so the generic modal stays hidden), the win-level progress bar shown over the loadout and the result
// (UI/MatchThree/WinLevelProgressBar(Clone)) and the reward window of a milestone (UI/MatchThree/RewardWindow(Clone)/buttonClaim).
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Zenject;

namespace Host.Scenes
{
    public static partial class MatchThreeScene
    {
        static void Events(MatchThreeSystemsInstaller systems)
        {
            MatchThreeSpecialAsset asset = systems.matchThreeSpecialAsset;
            asset.winStreakEffectPrefab = Build.Prefab<MatchThreeWinStreakView>("WinStreakEffect",
                v => v.changeExplosiveEffectPrefab = Engine.Prefab(() => new GameObject("ChangeExplosiveEffect")));
            asset.confirmWinStreakLoseConfirmWindow = UiFramework.Window(typeof(WinStreakLoseConfirmationWindowViewController),
                "WinStreakLoseConfirmWindow", EnumState.WinStreak_Info, behavior: EnumWindowBehavior.Overlay, setup: c =>
                {
                    var view = c.gameObject.AddComponent<WinStreakLoseConfirmationWindowView>();
                    view.winStreakLayoutElementViewController = Build.Object<WinStreakLayoutElementViewController>("WinStreakTier", c.transform,
                        t => t.layoutElementPrefab = Build.Prefab<WinStreakBonusLayoutElementViewController>("WinStreakBonus"));
                    Build.Fill(view, 0);
                    Build.Bound(c);
                }).Value;
        }

        static WindowStruct? WinLevelProgressBar() => UiFramework.Window(typeof(WinLevelGownWindowViewController), "WinLevelProgressBar",
            EnumState.WinLevel_Progress_Bar, behavior: EnumWindowBehavior.Overlay, setup: EnvironmentScene.WinLevelProgressBarView);

        static WindowStruct? RewardWindow() => UiFramework.Window(typeof(RewardWindowViewController), "RewardWindow", EnumState.MainMenu_Reward,
            behavior: EnumWindowBehavior.Overlay, setup: c => ((RewardWindowViewController)c).rewardElementPrefab = Build.Prefab<DayCompleteRewardViewController>("RewardElement"));
    }
}
