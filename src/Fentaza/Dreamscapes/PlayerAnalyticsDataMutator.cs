/*
 * Writes player analytics counters and strings into the injected PlayerAnalyticsData, where each
 * Set method replaces one field's Value and each Add method increments it. Methods touch only
 * their own field, so the order and timing of changes is left to the callers. The one derived
 * value is the win streak id, which either reuses the previous id or becomes a new GUID string.
 */
namespace Fentaza.Dreamscapes
{
    using System;
    using UnityEngine;
    using Zenject;

    public class PlayerAnalyticsDataMutator
    {
        /// <summary>
        /// Zenject fills this field after the constructor has run, so no method here can be used
        /// from the constructor; every field is read or written through its Value.
        /// </summary>
        [Inject] private PlayerAnalyticsData playerAnalyticsData;

        // public ================================================= //
        public PlayerAnalyticsDataMutator()
        {

        }

        public void SetSessionCount(Int32 val)
        {
            this.playerAnalyticsData.sessionCount.Value = val;
        }

        public void AddSessionCount(Int32 val)
        {
            // val is a signed delta, so a negative val lowers the count; no bounds are applied.
            this.playerAnalyticsData.sessionCount.Value += val;
        }

        public void SetLastLevelPlayedName(String val)
        {
            this.playerAnalyticsData.lastLevelPlayedName.Value = val;
        }

        public void SetQuestFinishCount(Int32 val)
        {
            this.playerAnalyticsData.questFinishCount.Value = val;
        }

        public void AddQuestFinishCount(Int32 val)
        {
            this.playerAnalyticsData.questFinishCount.Value += val;
        }

        public void SetPlayId(Int32 val)
        {
            this.playerAnalyticsData.playId.Value = val;
        }

        public void AddPlayId(Int32 val)
        {
            this.playerAnalyticsData.playId.Value += val;
        }

        public void SetIAPCount(Int32 val)
        {
            this.playerAnalyticsData.iapCount.Value = val;
        }

        public void AddIAPCount(Int32 val)
        {
            this.playerAnalyticsData.iapCount.Value += val;
        }

        public void SetFirstPlayDate(String val)
        {
            this.playerAnalyticsData.firstPlayDate.Value = val;
        }

        public void SetLastPlayDate(String val)
        {
            this.playerAnalyticsData.lastPlayDate.Value = val;
        }

        public void SetLastWinStreakId(String val)
        {
            this.playerAnalyticsData.lastWinStreakId.Value = val;
        }

        /// <summary>
        /// A won level carries on the streak it started in; with no streak then, a new streak id
        /// begins.
        /// </summary>
        public void SetLastWinStreakIdFromPreviousWinStreakId(String previousWinStreakId)
        {
            // Null and empty both mean no streak and get a new GUID in its default hyphenated
            // string form; any other id, such as "abc", is stored unchanged, so consecutive wins
            // share one id.
            this.SetLastWinStreakId(String.IsNullOrEmpty(previousWinStreakId) ? Guid.NewGuid().ToString() : previousWinStreakId);
        }
    } // PlayerAnalyticsDataMutator
} // Fentaza.Dreamscapes
