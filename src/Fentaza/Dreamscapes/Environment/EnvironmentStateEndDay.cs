/*
 * Runs the end-of-day sequence as a chain of callbacks, each step starting the next. The quest's
 * dialogue closes into a fade-out, then a day-complete screen with the configured rewards, then a
 * wait for the new-day screen to be pushed and hidden. The fade-in then claims rewards, may unlock
 * the next area, recenters the camera, sends analytics, finishes the quest and opens the next
 * active quest's dialogue, whose closing returns to Default and the main menu. Every listener
 * along the way is one-shot and removes itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Vellaro.Extension;
using Fentaza.Dreamscapes.Environment;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    public class EnvironmentStateEndDay : EnvironmentState
    {
        readonly DataSettings dataSettings;
        readonly NewTransitionsController transitionsController;
        readonly AreaLockController areaLockController;
        readonly AreasManager areasManager;
        readonly string questId;

        [Inject]
        global::Dreamscapes.Quest.QuestSystem questSystem;

        [Inject]
        Fentaza.Dreamscapes.UI.UIEvent uiEvent;
        
        [Inject]
        ChangeStateSignal uiChangeStateSignal;
        
        [Inject]
        GlobalSignal.TutorialStartSignal tutorialStartSignal;
        
        [Inject]
        GlobalSignal.TutorialFinishedSignal tutorialFinishedSignal;

        [Inject]
        EnvironmentSignal.RewardDaySignal rewardDaySignal;

        [Inject]
        CloseDialogueSignal closeDialogueSignal;

        [Inject]
        global::Dreamscapes.UI.DialogueUIController dialogueUiController;

        [Inject]
        PlayerStateData playerStateData;

        [Inject]
        PlayerStateDataMutator playerStateDataMutator;

        [Inject]
        PlayerBoosterDataMutator playerBoosterDataMutator;

        [Inject]
        PlayerQuestData playerQuestData;

        [Inject]
        PlayerMovementController playerMovementController;

        [Inject]
        AsyncProcessor asyncProcessor;

        [Inject]
        DiContainer container;

        [Inject]
        RewardSpriteData rewardSpriteData;

        [Inject]
        BookKeepingRewardData bookKeepingRewardData;

        [Inject]
        BookKeepingUiData uiData;

        [Inject]
        RewardClaimerSystem rewardClaimerSystem;

        public EnvironmentStateEndDay(
            EnvironmentStateHandler stateHandler,
            DataSettings dataSettings,
            NewTransitionsController transitionsController,
            AreaLockController areaLockController,
            AreasManager areasManager,
            string questId = "")
        : base(stateHandler)
        {
            this.dataSettings = dataSettings;
            this.transitionsController = transitionsController;
            this.areaLockController = areaLockController;
            this.areasManager = areasManager;
            this.questId = questId;
        }

        public override void Activate()
        {
            // Turned off here, but ShowThisQuestDialogue turns it on again right away, so it is on
            // while the dialogue shows.
            uiData.IsBackButtonEnabled = false;

            ShowThisQuestDialogue();
        }

        public override void Deactivate()
        {
            uiData.IsBackButtonEnabled = true;
        }

        void ShowThisQuestDialogue()
        {
            uiData.IsBackButtonEnabled = true;

            dialogueUiController.ShowDialogue(questId, 1);

            Action<string, bool> onDialogueFinished = null;

            onDialogueFinished = (string a, bool b) => {
                closeDialogueSignal.Unlisten(onDialogueFinished);
                // Stays off through the fade-out until ShowDayComplete turns it back on.
                uiData.IsBackButtonEnabled = false;
                FadeOut();
            };

            closeDialogueSignal.Listen(onDialogueFinished);
        }

        void FadeOut()
        {
            // The Empty UI state is pushed before the exit transition starts, and ShowDayComplete
            // runs as the transition's callback.
            uiEvent.TriggerChangeActiveState(
                    EnumButtonBehavior.PushState,
                    EnumState.Empty,
                    new ModalStruct()
            );

            transitionsController.Exit(ShowDayComplete);
        }

        private void ShowDayComplete()
        {
            uiData.IsBackButtonEnabled = true;

            // Cast throws InvalidCastException if any reward is not an IRewardData. The same
            // Rewards list is read again by ClaimRewards and SendAnalytics.
            var rewardDatas = dataSettings.Rewards.Cast<IRewardData>().ToList();
            bookKeepingRewardData.SetDayCompleteRewardViewData(rewardSpriteData.ConvertRewardsToRewardViewDatas(rewardDatas));

            uiEvent.TriggerChangeActiveState(
                    EnumButtonBehavior.PushState,
                    EnumState.MainMenu_DayComplete,
                    new ModalStruct()
            );

            Action<EnumButtonBehavior, EnumState> onChangeStateSignal = null;

            // Only a push of MainMenu_NewDay ends the wait; any other state change leaves the
            // listener attached.
            onChangeStateSignal = (EnumButtonBehavior enumButtonBehaviour, EnumState enumState) => {
                if (enumButtonBehaviour == EnumButtonBehavior.PushState &&
                    enumState == EnumState.MainMenu_NewDay)
                {
                    uiChangeStateSignal.Unlisten(onChangeStateSignal);
                    HandleNewDay();
                }
            };

            uiChangeStateSignal.Listen(onChangeStateSignal);
        }

        void HandleNewDay()
        {
            uiData.IsBackButtonEnabled = false;

            UIEventHandler.OnUiTransitionEvent onUiTransitionHideHandler = null;
            // One handler watches two hides. DayComplete being hidden turns the back button on but
            // keeps listening; NewDay being hidden removes the handler and starts the fade-in.
            onUiTransitionHideHandler = delegate(UIState hiddenState) {
                if (hiddenState.Name == EnumState.MainMenu_DayComplete)
                {
                    uiData.IsBackButtonEnabled = true;
                }

                if (hiddenState.Name == EnumState.MainMenu_NewDay)
                {
                    UIEventHandler.OnUiHideFinishedEvent -= onUiTransitionHideHandler;

                    FadeIn();
                }
            };

            UIEventHandler.OnUiHideFinishedEvent += onUiTransitionHideHandler;
        }

        void FadeIn()
        {
            transitionsController.Enter(FinishState);
        }

        void FinishState()
        {
            ClaimRewards();

            CheckAreaUnlock(); //must go first before finishquest()

            ResetCameraToPlayer();

            SendAnalytics();

            FinishQuest();

            ShowNextQuestDialogue();
        }

        void ClaimRewards()
        {
            var rewardDatas = dataSettings.Rewards.Cast<IRewardData>().ToList();
            rewardClaimerSystem.ClaimRewardList(rewardDatas, null);
        }

        void CheckAreaUnlock()
        {
            // Skipped once the last area is unlocked. With 4 areas, Count - 1 is 3, so
            // LastUnlockedAreaIndex 2 runs the check and 3 does not.
            if (areaLockController.LastUnlockedAreaIndex < areasManager.Areas.Count - 1)
            {
                // Looks up the quest from the player's stored previous quest id, not from this
                // state's questId.
                var lastQuestId = playerQuestData.previousQuestId.Value;
                var quest = questSystem.GetQuest((string)lastQuestId);
                if (quest.IsAreaRestored)
                {
                    // Progress goes up by one, and the new value is the area index unlocked:
                    // progress 2 becomes 3, and UnlockArea(3, true, true) runs.
                    playerStateDataMutator.AddAreaProgress(1);
                    areaLockController.UnlockArea((int)playerStateData.currentAreaProgress.Value, true, true);
                }
            }
        }

        void ResetCameraToPlayer()
        {
            var playerPos = playerMovementController.transform.position;
            // Moves the camera to the player's position, with z taken from the camera's current z
            // through WithZ; the zoom is then set to an orthographic size of 5.
            Camera.main.transform.position = playerPos.WithZ(Camera.main.transform.position.z);
            Camera.main.orthographicSize = 5.0f;
        }

        void SendAnalytics()
        {
            // The day number is the first '-' segment of questId with every A removed, so an id
            // like A3-2 gives 3. If that segment is not a number, the empty default included,
            // int.Parse throws, stopping FinishState before FinishQuest and the next dialogue.
            var dayIndex = int.Parse(questId.Split('-')[0].Replace("A", string.Empty));
            // The complete-day tutorial is reported as started and finished only on day 1.
            if (dayIndex == 1)
            {
                tutorialStartSignal.Fire("COMPLETE_DAY");
                tutorialFinishedSignal.Fire("COMPLETE_DAY", AnalyticsConst.TutorialResult.YES);
            }
            
            var rewardDayData = new RewardDayData(dataSettings.Rewards);
            rewardDaySignal.Fire(rewardDayData);
        }

        void FinishQuest()
        {
            questSystem.RemoveQuest(questId);
            questSystem.AddQuest(questId);
        }

        void ShowNextQuestDialogue()
        {
            uiData.IsBackButtonEnabled = true;

            // With no active quest, no dialogue opens and nothing calls ChangeState, so the
            // handler stays in EndDay.
            var quests = questSystem.GetAllActiveQuests();
            if (quests.Count > 0)
            {
                // Only the first active quest is shown, by its DialogueId, with 0 as the second
                // argument.
                global::Dreamscapes.Quest.Quest quest = quests[0];

                dialogueUiController.ShowDialogue(quest.DialogueId, 0);

                Action<string, bool> onDialogueFinished = null;

                onDialogueFinished = (string a, bool b) => {
                    closeDialogueSignal.Unlisten(onDialogueFinished);
                    uiData.IsBackButtonEnabled = false;
                    // Returns to Default before pushing the main menu UI state, and leaves the
                    // back button off.
                    stateHandler.ChangeState(EnvironmentStates.Default);
                    uiEvent.TriggerChangeActiveState(
                            EnumButtonBehavior.PushState,
                            EnumState.MainMenu,
                            new ModalStruct()
                    );
                };

                closeDialogueSignal.Listen(onDialogueFinished);

            }
        }

        /// <summary>
        /// Inspector-serialized reward list used for the day-complete view, the claim and the
        /// analytics payload.
        /// </summary>
        [Serializable]
        public class DataSettings
        {
            public List<GenericReward> Rewards;
        }

    }
}
