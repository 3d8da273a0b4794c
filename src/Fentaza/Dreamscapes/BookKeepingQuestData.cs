/*
 * Keeps quest bookkeeping: a finished-quest record, an observable new-task value, and whether the
 * quest window is due today.
 */
using Dreamscapes.Quest;
using System;
using UniRx;
using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class BookKeepingQuestData
    {
        [Inject]
        private PlayerQuestData playerQuestData = null;

        [Inject]
        private BookKeepingAnalyticsData bookKeepingAnalyticsData = null;

        public FinishedQuest finishedQuest;
        public ReactiveProperty<Quest> questNewTask;

        public BookKeepingQuestData()
        {
            finishedQuest = new FinishedQuest();
            questNewTask = new ReactiveProperty<Quest>();
        }

        public bool ShouldShowQuestWindow()
        {
            // Due when the stored last-shown day differs from the day count for the current UTC
            // time; both injected fields must be filled first or this throws.
            return !playerQuestData.lastDayQuestShown.Value.Equals(bookKeepingAnalyticsData.GetDayCount(DateTime.UtcNow));
        }
    }
}
