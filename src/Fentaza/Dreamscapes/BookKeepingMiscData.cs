using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Values kept for the next analytics events (day rewards, dialogues, clicks) and the rate-us
    /// rule.
    /// </summary>
    public class BookKeepingMiscData
    {
        [Inject]
        private PlayerStateData playerStateData = null;

        [Inject]
        private GameConfigGetter gameConfigGetter = null;

        public int rewardDay_coinGet;
        public int rewardDay_clown;
        public bool firstDialogue_isSkipped;
        public string dialogueQuestId;
        public bool dialogue_isSkipped;
        public AnalyticsConst.ClickLogPageId clickLog_pageId;
        public AnalyticsConst.ClickLogSource clickLog_source;

        /// <summary>
        /// From the start level on, every repeat-level levels: with start 16 and repeat 10 it is
        /// true at levels 16, 26, 36 and so on.
        /// </summary>
        public bool ShouldShowRateUs()
        {
            int level = playerStateData.level.Value;
            int startLevel = gameConfigGetter.GameConfig_Misc_GetRateUsStartLevel().Value;
            int repeatLevel = gameConfigGetter.GameConfig_Misc_GetRateUsRepeatLevel().Value;
            if (level < startLevel)
                return false;
            return repeatLevel <= 0 ? level == startLevel : (level - startLevel) % repeatLevel == 0;
        }
    }
}
