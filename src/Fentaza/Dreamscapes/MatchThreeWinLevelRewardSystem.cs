/*
 * Runs the win-level reward step of a match-three level. OnWin advances the saved count and claims
 * the reward at once, so the grant does not depend on any window opening. After the result screen
 * appears, the system animates the progress bar and, when a reward was earned, opens the reward
 * window. Initialize decides whether this system takes part, registers it with postWinManager and
 * subscribes to WinLevelUISystem. The OnSystem overrides then work from currReward as OnWin left
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes {
    public class MatchThreeWinLevelRewardSystem : MatchThreePostWinBaseSystem {
        [Inject] private GlobalWinLevelRewardSystem globalWinLevelRewardSystem;
        [Inject] private RewardClaimerSystem rewardClaimer;

        // of UI
        [Inject] private UI.UIEvent _uiEvent;
        [InjectOptional] private WinLevelUISystem _winLevelUISystem;
        [Inject] private CoroutineManager _coroutineManager;
        [Inject] private MatchThreeSpecialUISetting matchThreeSpecialUISetting;

        [Inject] private PlayerStateData playerStateData;
        [Inject] private PlayerStateDataMutator playerStateDataMutator;
        [Inject] private BookKeepingPlayerData bookKeepingPlayerData;
        [Inject] private BookKeepingLoadData bookKeepingLoadData;
        [Inject] private BookKeepingMatchThreeLoadData bookKeepingMatchThreeLoadData;
        [Inject] private BookKeepingRewardData bookKeepingRewardData;
        [Inject] private BookKeepingUIWinLevelData bookKeepingUIWinLevelData;
        [Inject] private RewardSpriteData rewardSpriteData;

        /// <summary>
        /// Holds the reward for the next checkpoint: Initialize sets it for count + 1, and OnWin
        /// replaces it with the reward at the new count, which is the same entry after a single
        /// win.
        /// </summary>
        private WinLevelRewardData currReward;

        /// <summary>
        /// Set only after every check in Initialize passes, so Dispose leaves the base class and
        /// the event subscription alone when this system never took part.
        /// </summary>
        private bool inited = false;

        public MatchThreeWinLevelRewardSystem ()
        {
        }

        public override void Initialize ()
        {
            // Skips entirely when a current state id is set, as OnWin does, so in that case the
            // count never moves.
            if (!string.IsNullOrEmpty (bookKeepingMatchThreeLoadData.currentStateId)) {
                return;
            }

            if (!globalWinLevelRewardSystem.IsEventActive) {
                return;
            }

            if (globalWinLevelRewardSystem.IsWinLevelCountCompleted ()) {
                return;
            }

            // Looks one win ahead: with a saved count of 2, this fetches the checkpoint at 3, the
            // reward the coming win would grant.
            currReward = globalWinLevelRewardSystem.GetWinLevelReward (playerStateData.playerGownWinLevelCount.Value + 1);

            // The system is always listed, but it is only queued when the next win carries a
            // reward, so wins without a reward do not open the reward window.
            postWinManager.RegisterPostWinSystemToList (this);
            if (currReward != null) {
                postWinManager.RegisterPostWinSystemToQueue (this);
            }

            // Starts the bar at the saved count; the coroutine later moves it from count - 1 to
            // count, after OnWin has incremented the count.
            bookKeepingUIWinLevelData.playerWinLevelProgress.Value = playerStateData.playerGownWinLevelCount.Value;

            _winLevelUISystem.OnResultShown += HandleOnResultShown;

            inited = true;
        }

        public override void Dispose ()
        {
            if (inited) {
                base.Dispose ();

                _winLevelUISystem.OnResultShown -= HandleOnResultShown;
            }
        }

        private void HandleOnResultShown ()
        {
            _winLevelUISystem.SetUIShown (true);
            _coroutineManager.StartCoroutine (Coroutine_AnimateProgressBar ());
        }

        private IEnumerator Coroutine_AnimateProgressBar ()
        {
            yield return new WaitForSeconds (matchThreeSpecialUISetting.winLevelUIIncreaseInitialDelay);
            float timeToArrive = matchThreeSpecialUISetting.winLevelUIIncreaseDuration;
            float timer = 0;

            // Runs after OnWin, so the count already includes this win: a count of 3 animates from
            // 2 to 3 over winLevelUIIncreaseDuration seconds, after the initial delay.
            float origin = playerStateData.playerGownWinLevelCount.Value - 1;
            float target = playerStateData.playerGownWinLevelCount.Value;

            // timer is the 0..1 fraction of the duration, clamped so that the last frame lands
            // exactly on the target.
            while (timer < 1) {
                timer += Time.deltaTime / timeToArrive;
                if (timer > 1) {
                    timer = 1;
                }
                bookKeepingUIWinLevelData.playerWinLevelProgress.Value = Mathf.Lerp (origin, target, timer);
                yield return null;
            }
        }

        protected override IEnumerator OnSystemStart ()
        {
            yield return new WaitForSeconds (1f);

            // The rewards were already claimed in OnWin; this step only fills the reward window's
            // data and opens the window.
            if (currReward != null) {
                bookKeepingRewardData.SetRewardTitle ("UI-new/reward/window/title");
                bookKeepingRewardData.SetRewardViewData (rewardSpriteData.ConvertRewardsToRewardViewDatas (currReward.rewards.Cast<IRewardData> ().ToList ()));
                bookKeepingRewardData.rewardBlockerEnabled.Value = false;
                _uiEvent.TriggerChangeActiveState (UI.EnumButtonBehavior.GoToState, UI.EnumState.MainMenu_Reward);
            }
        }

        protected override IEnumerator OnSystemRunning ()
        {
            // There is no running work, so the step ends at once.
            this.StopAction ();
            yield return null;
        }

        protected override IEnumerator OnSystemFinished ()
        {
            yield return null;
        }

        public override void OnWin ()
        {
            if (!string.IsNullOrEmpty (bookKeepingMatchThreeLoadData.currentStateId)) {
                return;
            }

            if (!bookKeepingLoadData.IsWinLevelRewardExists) {
                return;
            }

            if (!bookKeepingPlayerData.ShouldShowWinLevelGown) {
                return;
            }

            // Counts the win before looking up the reward, so the checkpoint matched is the one
            // just reached.
            playerStateDataMutator.AddPlayerGownWinLevelCount (1);

            currReward = globalWinLevelRewardSystem.GetWinLevelReward (playerStateData.playerGownWinLevelCount.Value);
            // Only wins that land exactly on a checkpoint pay out; every other win just advances
            // the count.
            if (currReward != null) {
                rewardClaimer.ClaimRewardList (currReward.rewards);
            }
        }
    }
}
