/*
 * Serves as a static event hub through which cutscene, quest-task and dialogue code talk to each
 * other without direct references. Each event has a Fire_ method that calls its subscribers and
 * does nothing when none are registered. Because the events are static, a handler stays registered
 * until it is removed, so components unsubscribe when disabled, as SlateCutsceneManager does.
 */
using Slate;

namespace Fentaza.Dreamscapes.Cinematics.Manager
{
    public static class SlateCutsceneEvent
    {
        /// <summary>
        /// Delegate for events that carry only a quest id: the doing-quest, add-new-task and
        /// new-task-window events.
        /// </summary>
        public delegate void CutsceneDelegate_QuestID(string questId);
        public static event CutsceneDelegate_QuestID OnDoingQuestEvent;
        public static void Fire_OnDoingQuest(string questId)
        {
            if (OnDoingQuestEvent != null)
            {
                OnDoingQuestEvent(questId);
            }
        }

        /// <summary>
        /// SlateCutsceneManager handles this event by building a Resources path from the quest id
        /// and the integer value of the cutscene type.
        /// </summary>
        public delegate void LoadCutscene(string questId, CutsceneType cutsceneType);
        public static event LoadCutscene OnLoadCutsceneEvent;
        public static void Fire_OnLoadCutscene(string questId, CutsceneType cutsceneType)
        {
            if (OnLoadCutsceneEvent != null)
            {
                OnLoadCutsceneEvent(questId, cutsceneType);
            }
        }

        /// <summary>
        /// Parameterless delegate shared by the pause, resume and cutscene-finished events.
        /// </summary>
        public delegate void CutsceneDelegate();
        public static event CutsceneDelegate OnPauseCutsceneEvent;
        public static void Fire_OnPauseCutscene()
        {
            if (OnPauseCutsceneEvent != null)
            {
                OnPauseCutsceneEvent();
            }
        }

        public static event CutsceneDelegate OnResumeCutsceneEvent;
        public static void Fire_OnResumeCutscene()
        {
            if (OnResumeCutsceneEvent != null)
            {
                OnResumeCutsceneEvent();
            }
        }

        /// <summary>
        /// Delegate that carries a specific cutscene, used by the skip and pre-cutscene events; the
        /// skip button fires it with its own owning cutscene.
        /// </summary>
        public delegate void CutsceneDelegate_Arg(Slate.Cutscene _cutscene);
        public static event CutsceneDelegate_Arg OnSkipCutsceneEvent;
        public static void Fire_OnSkipCutscene(Slate.Cutscene _cutscene)
        {
            if (OnSkipCutsceneEvent != null)
            {
                OnSkipCutsceneEvent(_cutscene);
            }
        }

        public static event CutsceneDelegate_Arg OnPlayPreCutsceneEvent;
        public static void Fire_OnPlayPreCutsceneEvent(Slate.Cutscene _cutscene)
        {
            if (OnPlayPreCutsceneEvent != null)
            {
                OnPlayPreCutsceneEvent(_cutscene);
            }
        }

        public static event CutsceneDelegate_QuestID OnAddNewTaskEvent;
        public static void Fire_OnAddNewTask(string questId)
        {
            if (OnAddNewTaskEvent != null)
            {
                OnAddNewTaskEvent(questId);
            }
        }

        /// <summary>
        /// SlateCutsceneManager fires this after any cutscene stops while it still holds a cutscene
        /// reference.
        /// </summary>
        public static event CutsceneDelegate OnCutsceneFinishedEvent;
        public static void Fire_CutsceneFinished()
        {
            if (OnCutsceneFinishedEvent != null)
            {
                OnCutsceneFinishedEvent();
            }
        }

        /// <summary>
        /// The flag is passed through unchanged; PathfindingCutsceneListener uses it as the active
        /// state of its character animator object.
        /// </summary>
        public delegate void CutsceneDelegate_Bool(bool begin);
        public static event CutsceneDelegate_Bool OnCutsceneBeginEvent;
        public static void Fire_CutsceneBegin(bool setActiveGO)
        {
            if (OnCutsceneBeginEvent != null)
            {
                OnCutsceneBeginEvent(setActiveGO);
            }
        }

        /// <summary>
        /// Shared by the close, finished and finish dialogue events: an id plus a flag that
        /// defaults to true when the Fire_ call leaves it out.
        /// </summary>
        public delegate void DialogueDelegate(string id, bool value);
        public static event DialogueDelegate OnCloseDialogueEvent;
        public static void Fire_CloseDialogue(string id, bool value = true)
        {
            if (OnCloseDialogueEvent != null)
            {
                OnCloseDialogueEvent(id, value);
            }
        }

        public static event DialogueDelegate OnDialogueFinishedEvent;
        public static void Fire_DialogueFinished(string id, bool value = true)
        {
            if (OnDialogueFinishedEvent != null)
            {
                OnDialogueFinishedEvent(id, value);
            }
        }

        public static event DialogueDelegate OnFinishDialogueEvent;
        public static void Fire_FinishDialogue(string id, bool value = true)
        {
            if (OnFinishDialogueEvent != null)
            {
                OnFinishDialogueEvent(id, value);
            }
        }

        /// <summary>
        /// Carries only an id, unlike the other dialogue events.
        /// </summary>
        public delegate void ChangeDialogueDelegate(string id);
        public static event ChangeDialogueDelegate OnChangeDialogueEvent;
        public static void Fire_ChangeDialogue(string id)
        {
            if (OnChangeDialogueEvent != null)
            {
                OnChangeDialogueEvent(id);
            }
        }

        /// <summary>
        /// Uses the same quest-id delegate as the add-new-task event.
        /// </summary>
        public static event CutsceneDelegate_QuestID OnNewTaskWindowEnter;
        public static void Fire_NewTaskWindowEnter(string questId)
        {
            if (OnNewTaskWindowEnter != null)
            {
                OnNewTaskWindowEnter(questId);
            }
        }
    }
}
