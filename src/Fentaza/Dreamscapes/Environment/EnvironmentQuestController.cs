/*
 * Turns a pending quest finish into an environment state change. Start and Stop add and remove the
 * two quest-finish listeners, and EnvironmentStateDefault calls them when it activates and
 * deactivates, so pending finishes are only handled in free roam. Only the pending handler does
 * any work, and it reads the finished quest from shared bookkeeping data.
 */
using System;
using DG.Tweening;
using Dreamscapes.Quest;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes.Environment
{
    public class EnvironmentQuestController : IInitializable
    {
        [Inject]
        EnvironmentStateHandler stateHandler;

        [Inject]
        GlobalSignal.QuestFinishedSignal questFinishSignal;

        [Inject]
        GlobalSignal.QuestFinishedPendingSignal questFinishedPendingSignal;

        [Inject]
        global::Dreamscapes.Quest.QuestSystem questSystem;

        [Inject]
        BookKeepingQuestData questData;
        
        public void Initialize()
        {
        }

        public void Start()
        {
            questFinishedPendingSignal.Listen(OnQuestFinishedPending);
            questFinishSignal.Listen(OnQuestFinished);
        }

        public void Stop()
        {
            questFinishedPendingSignal.Unlisten(OnQuestFinishedPending);
            questFinishSignal.Unlisten(OnQuestFinished);
        }

        void OnQuestFinishedPending()
        {
            var finishedQuest = questData.finishedQuest;

            // Goal types other than these four change nothing. Changing state deactivates the
            // Default state, which calls Stop, so later finishes are ignored until Default is
            // active again.
            switch (finishedQuest.Quest.Goal)
            {
                case global::Dreamscapes.Quest.Quest.GoalType.Decorate:
                    // The id and true reach EnvironmentStateDecorate through the factory as
                    // questId and isTriggeredByQuest, which start the quest's cutscene and
                    // post-decoration flow.
                    stateHandler.ChangeState(EnvironmentStates.Decorate, finishedQuest.Id, true);
                    break;
                case global::Dreamscapes.Quest.Quest.GoalType.Fix:
                    stateHandler.ChangeState(EnvironmentStates.Fix, finishedQuest.Id);
                    break;
                case global::Dreamscapes.Quest.Quest.GoalType.EndDay:
                    stateHandler.ChangeState(EnvironmentStates.EndDay, finishedQuest.Id);
                    break;
                case global::Dreamscapes.Quest.Quest.GoalType.Dialogue:
                    stateHandler.ChangeState(EnvironmentStates.Dialogue, finishedQuest.Id);
                    break;
            }
        }

        void OnQuestFinished()
        {
        }
    }
}
