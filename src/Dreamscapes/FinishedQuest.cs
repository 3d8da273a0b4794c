using UnityEngine;
using CodeBureau;

namespace Dreamscapes{
	namespace Quest{
		public class FinishedQuest {
		    /// <summary>
		    /// Leaves every property at its default value.
		    /// </summary>
		    public FinishedQuest()
		    {
		
		    }
		
		    public FinishedQuest(Dreamscapes.Quest.Quest quest)
		    {
		        Id = quest.questId;
		        // Expects three dash-separated parts: the area with an "A" prefix, the day with a
		        // "D" prefix, then the quest number. For example, "A2-D5-3" gives area 2, day 5
		        // and quest 3. Fewer parts or non-numeric values make this constructor throw.
		        string[] split = Id.Split('-');
		        Area = int.Parse(split[0].Replace("A", string.Empty));
		        Day = int.Parse(split[1].Replace("D", string.Empty));
		        QuestNumber = int.Parse(split[2]);
		        Goal = quest.Goal.GetStringValue();
		        EnvironmentId = quest.EnvironmentId;
                StarDust = quest.Cost;
                WaitingTime = quest.WaitingTime;
		        Step = GetStep(quest.groupId);
                CoinUsed = 0;
		        // Goal is stored as a string, so it is compared with the string value of the
		        // Decorate goal type.
		        IsGoalDecoration = Goal.Equals(Dreamscapes.Quest.Quest.GoalType.Decorate.GetStringValue());
                // Any positive waiting time marks the quest as timed.
                IsWaitingTime = WaitingTime > 0;
                Quest = quest;
		    }

            /// <summary>
            /// The ID (name) of the quest.
            /// </summary>
		    public string Id { get; set; }
            /// <summary>
            /// The area of the decoration.
            /// </summary>
		    public int Area { get; set; }
            /// <summary>
            /// The day of the decoration.
            /// </summary>
		    public int Day { get; set; }
            /// <summary>
            /// The id of the quest of the decoration.
            /// </summary>
		    public int QuestNumber { get; set; }
            /// <summary>
            /// The type of the goal.
            /// </summary>
		    public string Goal { get; set; }
		    public int Decoration { get; set; }
            /// <summary>
            /// The environment id (name) of the decoration.
            /// </summary>
		    public string EnvironmentId { get; set; }
		    /// <summary>
		    /// The star dust needed to be completed when this finished.
		    /// </summary>
		    public int StarDust { get; set; }
            /// <summary>
            /// The waiting time needed to be completed when this finished.
            /// </summary>
            public int WaitingTime { get; set; }
            /// <summary>
            /// The step of the quest, parsed from its group id.
            /// </summary>
            public int Step { get; set; }
            /// <summary>
            /// The number of coin used to buy this decoration.
            /// </summary>
            public int CoinUsed { get; set; }

            public Dreamscapes.Quest.Quest Quest { get; set; }

            public bool IsGoalDecoration { get; set; }
            public bool IsWaitingTime { get; set; }

            public string QuestName { 
		        get {
		            return Id;
		        }
		    }

		    /// <summary>
		    /// The step is the number before the first '/' in the group id; for example, "4/b"
		    /// gives 4. Null, empty or non-numeric input gives 0.
		    /// </summary>
		    private int GetStep(string raw)
		    {
		        int result = 0;
		        if (!string.IsNullOrEmpty(raw))
		        {
		            var splitRaw = raw.Split(new[] {'/'}, 2);
		            int.TryParse(splitRaw[0], out result);
		        }
		        return result;
		    }
		}
	}
}
