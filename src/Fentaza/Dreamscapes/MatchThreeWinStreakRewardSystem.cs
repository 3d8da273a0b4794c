/*
 * Applies the player's win-streak bonus at the start of a match-three level: extra moves are added
 * to the rule state, explosive boosters are placed on the board, and an effect view marks each
 * placed booster. OnSystemStart does all the granting in one pass and opens the confirm window
 * when a tier applied. OnSystemRunning then holds the step until the view's effects end.
 * explosivesCreated and viewObject carry what OnSystemStart produced into OnSystemRunning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes {
    public class MatchThreeWinStreakRewardSystem : MatchThreePostStartBaseSystem {
        [Inject] private PlayerStateData playerStateData;
        [Inject] private BookKeepingPlayerData bookKeepingPlayerData;
        [Inject] private BookKeepingLoadData bookKeepingLoadData;
        [Inject] private BookKeepingMatchThreeLoadData bookKeepingMatchThreeLoadData;
        [Inject] private MatchThreeSpecialAsset specialAsset;
        [Inject] private DiContainer container;
        [Inject] private UI.UIHierarchyGenerator uiHierarchyGenerator;

        [Inject] private MatchThreeSignal.AddBonusMoveSignal addBonusMoveSignal;
        [Inject] private GameRule gameRule;
        [Inject] private BoosterSystem boosterSystem;

        /// <summary>
        /// Set once a streak tier is granted, even a tier whose reward list is empty; it decides
        /// whether the confirm window opens.
        /// </summary>
        private bool rewardExist = false;

        /// <summary>
        /// Holds the tiles placed by the booster spawn. It stays null when OnSystemStart returns
        /// early, which OnSystemRunning treats as having no effects to wait for.
        /// </summary>
        private List<ExplosiveTile> explosivesCreated;

        private MatchThreeWinStreakView viewObject;

        public MatchThreeWinStreakRewardSystem ()
        {
        }

        #region overrides MatchThreePostStartBaseSystem
        public override void OnSystemStart ()
        {
            // Each of these checks returns before any grant, which leaves explosivesCreated null.
            if (!string.IsNullOrEmpty (bookKeepingMatchThreeLoadData.currentStateId)) {
                return;
            }

            if (!bookKeepingLoadData.IsWinStreakExists) {
                return;
            }

            if (!bookKeepingPlayerData.ShouldShowWinStreakBuff) {
                return;
            }
            explosivesCreated = new List<ExplosiveTile> ();

            // The view is optional: without the prefab, rewards are still granted, but no effects
            // play and OnSystemRunning does not wait.
            if (specialAsset.winStreakEffectPrefab != null) {
                viewObject = container.InstantiatePrefab (specialAsset.winStreakEffectPrefab).GetComponent<MatchThreeWinStreakView> ();
            }

            ProcessWinStreakReward (bookKeepingLoadData.bloomTheFlowerWinStreakData);

            if (viewObject != null) {
                viewObject.SpawnExplosiveEffects (explosivesCreated);
            }

            if (rewardExist) {
                uiHierarchyGenerator.AddUIWindow (specialAsset.confirmWinStreakLoseConfirmWindow, true);
            }
        }

        public override IEnumerator OnSystemRunning ()
        {
            // Waits only when boosters were placed and a view exists; otherwise the step stops at
            // once.
            bool expExist = explosivesCreated != null && explosivesCreated.Count > 0;
            bool viewExist = viewObject != null;
            if (expExist && viewExist) {
                while (!viewObject.IsViewFinished) {
                    yield return null;
                }
            }
            this.StopAction ();
        }

        public override void OnSystemFinished ()
        {
        }
        #endregion


        private void ProcessWinStreakReward (WinStreakRewardActionData winStreakRewardActionData)
        {
            if (!winStreakRewardActionData.IsDateValid ()) {
                return;
            }

            if (winStreakRewardActionData != null && winStreakRewardActionData.winStreakData.Count > 0) {
                int playerWinStreakCount = playerStateData.playerWinStreakResetableCount.Value;
                // Sorts a copy, so the order of the config list is left as it is.
                List<WinStreakRewardData> winStreakRewardDataList = new List<WinStreakRewardData> (winStreakRewardActionData.winStreakData);
                winStreakRewardDataList.Sort ((x, y) => {
                    return x.winStreakCount.CompareTo (y.winStreakCount);
                });
                var listCount = winStreakRewardDataList.Count;
                // Scans from the highest tier down and grants only the first tier the streak
                // reaches. With tiers at 1, 3 and 5 and a streak of 4, only tier 3 pays; a streak
                // of 0 with no tier at 0 gets nothing.
                for (int i = listCount - 1; i >= 0; i--) {
                    if (playerWinStreakCount >= winStreakRewardDataList [i].winStreakCount) {
                        GiveRewardFromWinStreakData (winStreakRewardDataList [i].rewards);
                        break;
                    }
                }
            }
        }

        private void GiveRewardFromWinStreakData (List<WinStreakRewardAmountData> rewardAmountDataList)
        {
            rewardExist = true;

            var listCount = rewardAmountDataList.Count;

            List<ExplosiveType> initBoosters = new List<ExplosiveType> ();

            for (int i = 0; i < listCount; i++) {
                if (rewardAmountDataList [i].rewardType == WinStreakRewardType.ADD_MOVE) {
                    // Extra moves go straight into gameRule.currentProgress, and the signal
                    // reports the same amount together with its source.
                    gameRule.currentProgress += rewardAmountDataList [i].amount;
                    addBonusMoveSignal.Fire (AnalyticsConst.AddBonusMoveSource.BLOOM_THE_FLOWER, rewardAmountDataList [i].amount);
                } else if (rewardAmountDataList [i].rewardType.IsExplosiveType ()) {
                    // Each unit of amount becomes one booster entry, so an amount of 2 places two
                    // explosives of that kind.
                    for (int j = 0; j < rewardAmountDataList [i].amount; j++) {
                        initBoosters.Add (rewardAmountDataList [i].rewardType.GetExplosiveType ());
                    }
                }
            }

            // All boosters from the tier are placed in one call, and the tiles it returns feed the
            // view's effects.
            if (initBoosters.Count > 0) {
                explosivesCreated.AddRange (boosterSystem.SpawnInitBooster (initBoosters));
            }
        }
    }
}
