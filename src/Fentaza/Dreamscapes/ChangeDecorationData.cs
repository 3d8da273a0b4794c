namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// One decoration choice. Quest ids read "A01-D02-03": area 1, day 2, quest 3.
    /// </summary>
    public class ChangeDecorationData
    {
        public string environmentId;
        public string questId;
        public global::Dreamscapes.Quest.Quest.GoalType goal;
        public int pickedDecorationIndex;
        public int coinUsed;

        public int Area
        {
            get { return QuestIdPart(0); }
        }

        public int Day
        {
            get { return QuestIdPart(1); }
        }

        public int QuestNumber
        {
            get { return QuestIdPart(2); }
        }

        /// <summary>
        /// The number in that dash-separated part of the quest id, letters skipped; 0 when the part
        /// is missing or holds no digits.
        /// </summary>
        private int QuestIdPart(int index)
        {
            if (string.IsNullOrEmpty(questId))
                return 0;
            string[] parts = questId.Split('-');
            if (index >= parts.Length)
                return 0;
            string digits = new string(System.Array.FindAll(parts[index].ToCharArray(), char.IsDigit));
            int value;
            return int.TryParse(digits, out value) ? value : 0;
        }
    }
}
