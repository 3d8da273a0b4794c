using CodeBureau;

namespace Dreamscapes.Quest
{
    /// <summary>
    /// One quest of the quest data ("Quest/Quests/Quest"): what it asks (Goal), what it costs in
    /// stars, and the quests that must be finished before it (Prerequisite).
    /// </summary>
    public class Quest
    {
        /// <summary>
        /// The string values are what FinishedQuest.Goal stores.
        /// </summary>
        public enum GoalType
        {
            [StringValue("None")]
            None,
            [StringValue("Decorate")]
            Decorate,
            [StringValue("Fix")]
            Fix,
            [StringValue("Dialogue")]
            Dialogue,
            [StringValue("EndDay")]
            EndDay
        }

        /// <summary>
        /// "A&lt;area&gt;-D&lt;day&gt;-&lt;number&gt;", e.g. "A1-D2-3".
        /// </summary>
        public string questId { get; set; }
        /// <summary>
        /// "&lt;step&gt;/..." e.g. "4/b".
        /// </summary>
        public string groupId { get; set; }
        public string EnvironmentId { get; set; }
        public string QuestIcon { get; set; }
        public string LandmarkId { get; set; }
        public GoalType Goal { get; set; }
        public int Cost { get; set; }
        public int WaitingTime { get; set; }
        public string[] Prerequisite { get; set; }
        public string[] ActiveNpcs { get; set; }
        public bool IsAreaRestored { get; set; }

        /// <summary>
        /// The quest id doubles as the dialogue id, as in QuestModel.
        /// </summary>
        public string DialogueId
        {
            get { return questId; }
        }
    }
}
