/*
 * Answers questions about the win-level reward event from the loaded event config and the player's
 * saved win count. RefreshWinLevelReward zeroes that count once per event id, so it should run
 * before the queries whenever a new event may have loaded. Lookups go through
 * GetCurrentWinLeveRewardActionData. The checkpoint and completion helpers are gated on
 * IsWinLevelRewardExists, and they treat an absent event as completed.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes {
    public class GlobalWinLevelRewardSystem {
        [Inject] private PlayerStateData playerStateData;
        [Inject] private PlayerStateDataMutator playerStateDataMutator;
        [Inject] private BookKeepingLoadData bookKeepingLoadData;
        [Inject] private BookKeepingPlayerData bookKeepingPlayerData;
        [Inject] private BookKeepingUIWinLevelData bookKeepingUIWinLevelData;

        public GlobalWinLevelRewardSystem ()
        {
        }

        /// <summary>
        /// True only when a reward config is loaded, the player data allows showing it and the
        /// event data's date check passes; WinLevelUISystem reads this before showing or hiding the
        /// progress bar.
        /// </summary>
        public bool IsEventActive {
            get {
                return bookKeepingLoadData.IsWinLevelRewardExists && bookKeepingPlayerData.ShouldShowWinLevelGown && bookKeepingLoadData.gownEventData.IsDateValid ();
            }

        }

        public void RefreshWinLevelReward ()
        {
            // Runs once per event: when the loaded event id differs from the id saved with the
            // player, the count is zeroed and the new id saved, so later calls do nothing, and the
            // UI flag marks the event as new.
            if (bookKeepingLoadData.IsWinLevelRewardExists && !bookKeepingLoadData.currentGownEventId.Equals (playerStateData.playerGownWinLevelLastEventId.Value)) {
                playerStateDataMutator.ResetPlayerGownWinLevelCount ();
                playerStateDataMutator.SetPlayerGownWinLevelLastEventId (bookKeepingLoadData.currentGownEventId);

                bookKeepingUIWinLevelData.isNewGownEvent = true;
            }
        }

        public WinLevelRewardData GetWinLevelReward (int winCount)
        {
            WinLevelRewardActionData winLevelRewardActionData = GetCurrentWinLeveRewardActionData ();
            if (winLevelRewardActionData != null) {
                // Exact match on winLevelCount: counts between checkpoints give null, and with
                // duplicate counts the first entry in list order wins.
                WinLevelRewardData winLevelData = winLevelRewardActionData.winCountRewardData.Find (x => x.winLevelCount.Equals (winCount));
                if (winLevelData != null) {
                    return winLevelData;
                }
            }
            return null;
        }

        public WinLevelRewardData GetWinLevelRewardDataForCurrentWin ()
        {
            return GetWinLevelReward (playerStateData.playerGownWinLevelCount.Value);
        }

        public WinLevelRewardActionData GetCurrentWinLeveRewardActionData ()
        {
            return bookKeepingLoadData.gownEventData;
        }

        public bool IsWinLevelRewardExist (int winCount)
        {
            return GetWinLevelReward (winCount) != null;
        }

        /// <summary>
        /// Reads the event win count, so this agrees with
        /// GetWinLevelRewardDataForCurrentWin.
        /// </summary>
        public bool IsWinLevelRewardForCurrentWinCount ()
        {
            return IsWinLevelRewardExist (playerStateData.playerGownWinLevelCount.Value);
        }

        public int GetCheckpointWonCount ()
        {
            return GetCheckpointWonCount (playerStateData.playerGownWinLevelCount.Value);
        }

        /// <summary>
        /// Counts the checkpoints at or below winCount, whatever the list order; with checkpoints
        /// at 1, 3 and 5 and a winCount of 4 the result is 2. Returns 0 when no event is loaded.
        /// </summary>
        public int GetCheckpointWonCount (int winCount)
        {
            int count = 0;
            if (bookKeepingLoadData.IsWinLevelRewardExists) {
                List<WinLevelRewardData> list = GetCurrentWinLeveRewardActionData ().winCountRewardData;
                int listCount = list.Count;
                for (int i = 0; i < listCount; i++) {
                    if (winCount >= list [i].winLevelCount) {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the position in the config list, not in sorted order, of the checkpoint whose
        /// count equals winCount, or -1 when none matches or no event is loaded.
        /// </summary>
        public int GetCheckpointIndexBasedOnWinCount (float winCount)
        {
            int index = -1;
            if (bookKeepingLoadData.IsWinLevelRewardExists) {
                List<WinLevelRewardData> list = GetCurrentWinLeveRewardActionData ().winCountRewardData;
                int listCount = list.Count;
                for (int i = 0; i < listCount; i++) {
                    if (winCount == list [i].winLevelCount) {
                        return i;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Means the top checkpoint has been reached or passed: with a TopWinLevel of 5, a count of
        /// 5 is completed but not exceeded. With no event loaded, both this and
        /// IsWinLevelCountExceeded return true, which stops callers from tracking progress.
        /// </summary>
        public bool IsWinLevelCountCompleted ()
        {
            if (bookKeepingLoadData.IsWinLevelRewardExists) {
                int topWinLevel = GetCurrentWinLeveRewardActionData ().TopWinLevel;
                return playerStateData.playerGownWinLevelCount.Value >= topWinLevel;
            }
            return true;
        }

        public bool IsWinLevelCountExceeded ()
        {
            if (bookKeepingLoadData.IsWinLevelRewardExists) {
                int topWinLevel = GetCurrentWinLeveRewardActionData ().TopWinLevel;
                return playerStateData.playerGownWinLevelCount.Value > topWinLevel;
            }
            return true;
        }
    }
}
