/*
 * Shows a quest's dialogue as its own environment mode. Activate fires the begin signal,
 * subscribes to quest additions, and either moves the camera to the quest's override target and
 * shows the dialogue when the move finishes, or shows it at once. Closing the dialogue returns to
 * Default; that switch calls Deactivate, which fires the finish signal and drops the subscription.
 */
using System;
using Dreamscapes.Dialogue;
using Dreamscapes.Quest;
using Dreamscapes.UI;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes.UI;

namespace Fentaza.Dreamscapes.Environment
{
    public class EnvironmentStateDialogue : EnvironmentState
    {
        readonly DecorationsManager decorationsManager;
        readonly NewCinematicsController cinematicsController;
        readonly string questId;

        [Inject]
        global::Dreamscapes.UI.DialogueUIController dialogueUiController;

        [Inject]
        global::Dreamscapes.Dialogue.DialogueSystem dialogueSystem;

        [Inject]
        CloseDialogueSignal closeDialogueSignal;

        [Inject]
        DecorationUtils decorationUtils;

        [Inject]
        global::Dreamscapes.Quest.QuestSystem questSystem;

        [Inject]
        EnvironmentSignal.DecorateStateBeginSignal onBeginSignal;

        [Inject]
        EnvironmentSignal.DecorateStateFinishSignal onFinishSignal;

        public EnvironmentStateDialogue(
            EnvironmentStateHandler stateHandler,
            DecorationsManager decorationsManager,
            NewCinematicsController cinematicsController,
            string questId = ""
        ) 
        :base(stateHandler) 
        {
            this.decorationsManager = decorationsManager;
            this.cinematicsController = cinematicsController;
            this.questId = questId;
        }

        public override void Activate()
        {
            // Uses the same DecorateStateBegin and DecorateStateFinish signals as the decorate
            // state, keyed by questId.
            onBeginSignal.Fire(questId);

            questSystem.onQuestAdded += OnQuestAdded;

            var questModel = decorationsManager.GetQuestModelById(questId);
            if (questModel.IsOverrideCameraTarget)
            {
                var cinematicsTarget = decorationUtils.CreateCinematicsTarget(questModel.CameraTargetPosition);

                cinematicsController.MoveCameraTo(cinematicsTarget, 1f, ShowDialogue);
            }
            else
            {
                ShowDialogue();
            }
        }

        public override void Deactivate()
        {
            onFinishSignal.Fire(questId);

            questSystem.onQuestAdded -= OnQuestAdded;
        }

        void ShowDialogue()
        {
            dialogueUiController.ShowDialogue(questId, 1);
            // The quest is finished as soon as the dialogue opens, not when it closes.
            FinishQuest();

            Action<string, bool> onDialogueFinished = null;

            onDialogueFinished = (string a, bool b) => {
                closeDialogueSignal.Unlisten(onDialogueFinished);
                stateHandler.ChangeState(EnvironmentStates.Default);
            };

            closeDialogueSignal.Listen(onDialogueFinished);
        }

        void FinishQuest()
        {
            // Removes by the Quest object from GetQuest, while the other states remove by id. The
            // same id is then added back while OnQuestAdded is still subscribed.
            questSystem.RemoveQuest(questSystem.GetQuest(questId));
            questSystem.AddQuest(questId);
        }

        /// <summary>
        /// The parameter hides the questId field, so the dialogue opened is for the added quest,
        /// with 0 as the second argument.
        /// </summary>
        private void OnQuestAdded(string questId, global::Dreamscapes.Quest.Quest quest)
        {
            dialogueUiController.ShowDialogue(questId, 0);
        }
    }
}
