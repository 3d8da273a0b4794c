/*
 * Provides win-streak reward lookups against the loaded streak config and the player's resettable
 * streak count, and binds that service as a Zenject singleton. Unlike
 * MatchThreeWinStreakRewardSystem, which grants the highest tier the streak has reached, these
 * lookups only match a tier whose count is exactly equal.
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;

public class GlobalWinStreakInstaller : Installer<GlobalWinStreakInstaller> {
    public override void InstallBindings ()
    {
        // Binding to self and to its interfaces lets the single instance be injected by class name
        // wherever it is requested.
        Container.BindInterfacesAndSelfTo<GlobalWinStreakRewardSystem> ().AsSingle ();
    }
}

namespace Fentaza.Dreamscapes {
    public class GlobalWinStreakRewardSystem {
        [Inject] private PlayerStateData playerStateData;
        [Inject] private PlayerStateDataMutator playerStateDataMutator;
        [Inject] private BookKeepingLoadData bookKeepingLoadData;
        [Inject] private BookKeepingPlayerData bookKeepingPlayerData;

        public GlobalWinStreakRewardSystem ()
        {
        }

        public void RefreshWinStreak ()
        {
            // When the loaded streak event id differs from the saved one, the resettable streak is
            // zeroed and the new id stored, so this reset happens once per event.
            if (bookKeepingLoadData.IsWinStreakExists && !bookKeepingLoadData.currentBloomTheFlowerWinStreakId.Equals (playerStateData.playerWinStreakLastEventId.Value)) {
                playerStateDataMutator.ResetWinStreakResetableCount ();
                playerStateDataMutator.SetWinStreakLastEventId (bookKeepingLoadData.currentBloomTheFlowerWinStreakId);
            }
        }

        public WinStreakRewardData GetWinStreakReward (int winCount)
        {
            WinStreakRewardActionData winStreakRewardActionData = GetCurrentWinStreakRewardActionData ();
            if (winStreakRewardActionData != null) {
                // Returns the first entry whose winStreakCount equals winCount, and null if there
                // is none or if no streak config is loaded.
                WinStreakRewardData winStreakData = winStreakRewardActionData.winStreakData.Find (x => x.winStreakCount.Equals (winCount));
                if (winStreakData != null) {
                    return winStreakData;
                }
            }
            return null;
        }

        public WinStreakRewardActionData GetCurrentWinStreakRewardActionData ()
        {
            return bookKeepingLoadData.bloomTheFlowerWinStreakData;
        }

        public bool IsWinStreakRewardExist (int winCount)
        {
            return GetWinStreakReward (winCount) != null;
        }

        public bool IsWinStreakRewardForCurrentWinStreak ()
        {
            return IsWinStreakRewardExist (playerStateData.playerWinStreakResetableCount.Value);
        }
    }
}
