/*
 * Edits the player's quest data on the injected PlayerQuestData, which holds the active and
 * finished quest ids, the previous quest id, and the day a quest was last shown. Each list can be
 * replaced whole from a collection, a list or a set, or changed one id at a time. Membership in
 * the finished list answers IsQuestFinished. The shown-day value comes from
 * BookKeepingAnalyticsData's day count for the current UTC time.
 */
namespace Fentaza.Dreamscapes
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Zenject;

    public class PlayerQuestDataMutator
    {
        [Inject] private PlayerQuestData playerQuestData;
        [Inject] private BookKeepingAnalyticsData bookKeepingAnalyticsData;

        // public ================================================= //
        public PlayerQuestDataMutator()
        {

        }

        /// <summary>
        /// Replaces the collection reference, while the other overloads wrap a list or a set in a
        /// new collection.
        /// </summary>
        public void SetActiveQuest(ObscuredStringReactiveCollection val)
        {
            this.playerQuestData.activeQuest = val;
        }

        public void SetActiveQuest(List<string> val)
        {
            this.playerQuestData.activeQuest = new ObscuredStringReactiveCollection(val);
        }

        public void AddActiveQuest(string val)
        {
            // No membership check is made before adding, unlike the tutorial and reward helpers in
            // this codebase.
            this.playerQuestData.activeQuest.Add(val);
        }

        public void RemoveActiveQuest(string val)
        {
            this.playerQuestData.activeQuest.Remove(val);
        }

        public void SetFinishedQuest(ObscuredStringReactiveCollection val)
        {
            this.playerQuestData.finishedQuest = val;
        }

        public void SetFinishedQuest(HashSet<string> val)
        {
            this.playerQuestData.finishedQuest = new ObscuredStringReactiveCollection(val);
        }

        public void AddFinishedQuest(string val)
        {
            this.playerQuestData.finishedQuest.Add(val);
        }

        public void RemoveFinishedQuest(string val)
        {
            this.playerQuestData.finishedQuest.Remove(val);
        }

        public void SetPreviousQuestId(string val)
        {
            this.playerQuestData.previousQuestId.Value = val;
        }

        public void SetLastDayQuestShown(int val)
        {
            this.playerQuestData.lastDayQuestShown.Value = val;
        }

        public void SetLastDayQuestShownToCurrentDay()
        {
            // Stores the result of GetDayCount for the current UTC time, so the value is a day
            // number, not a date string.
            this.playerQuestData.lastDayQuestShown.Value =
                this.bookKeepingAnalyticsData.GetDayCount(DateTime.UtcNow);
        }

        public Boolean IsQuestFinished(String val)
        {
            return this.playerQuestData.finishedQuest.Contains(val);
        }
    } // PlayerQuestDataMutator
} // Fentaza.Dreamscapes
