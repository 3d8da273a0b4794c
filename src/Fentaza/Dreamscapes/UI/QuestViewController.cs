using System;
using System.Linq;
using Dreamscapes.Quest;
using Fentaza.Dreamscapes.GlobalSignal;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Fentaza.Dreamscapes.UI
{
    /// <summary>
    /// The quest window: lists the active quests (their text, the term "Quests/" + quest id, in the
    /// current language) with their star cost, and finishes the first one
    /// when the player has the stars for it (otherwise the not-enough-stars window opens). The
    /// window is closed before the finish is announced, so the quest's own sequence takes over
    /// the UI.
    /// </summary>
    public class QuestViewController : UIWindowBehaviour
    {
        public static event Action<string> OnQuestFinished;

        [SerializeField] private Text labelQuests;
        [SerializeField] private Button buttonFinishQuest;

        [Inject] private QuestSystem questSystem;
        [Inject] private PlayerStateData playerStateData;
        [Inject] private BookKeepingQuestData bookKeepingQuestData;
        [Inject] private QuestFinishedPendingSignal questFinishedPendingSignal;
        [Inject] private UIEvent uiEvent;

        private void Awake()
        {
            OnWindowActive_Evt += Refresh;
            buttonFinishQuest.onClick.AddListener(FinishQuest);
        }

        private void Refresh()
        {
            var quests = questSystem.GetAllActiveQuests();
            labelQuests.text = string.Join("\n", quests.Select(q => LocalizationWrapper.GetTranslation("Quests/" + q.questId) + " " + q.Cost).ToArray());
            buttonFinishQuest.interactable = quests.Count > 0;
        }

        private void FinishQuest()
        {
            var quests = questSystem.GetAllActiveQuests();
            if (quests.Count == 0)
            {
                return;
            }

            var quest = quests[0];
            if (playerStateData.star.Value < quest.Cost)
            {
                uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PushState, EnumState.Encyclopedia_NotEnoughDust);
                return;
            }

            bookKeepingQuestData.finishedQuest = new FinishedQuest(quest);
            uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState, EnumState.None);
            questFinishedPendingSignal.Fire();
            if (OnQuestFinished != null)
            {
                OnQuestFinished(quest.questId);
            }
        }
    }
}
