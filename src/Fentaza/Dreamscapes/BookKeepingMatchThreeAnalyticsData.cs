/*
 * Holds one flat set of public fields for a level's analytics events: booster counts, limits used
 * and left, durations, goal leftovers, the end result, play mode and the advice offered. Nothing
 * here computes anything; other code fills and reads the fields.
 */
namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Values of the level being played, sent with the match-three analytics events.
    /// </summary>
    public class BookKeepingMatchThreeAnalyticsData
    {
        public string currentLevelName;
        public int activeMusicianWizardBoosterCount;
        public int activeClownBoosterCount;
        public int activeDoubleArcherBoosterCount;
        public int numberOfLimitUsed;
        public AnalyticsConst.EndResult analyticsEndResult;
        public float playDuration;
        public float limitLeftWhenPlayerQuit;
        public AnalyticsConst.PlayMode playMode;
        public int coinGetCount;
        public int buyExtraMoveCount;
        public float sugarRushDuration;
        public int reshuffleCount;
        public float goalLeftPercentage;
        public int goalRemaining;
        public float noPlayOnDuration;
        public AnalyticsConst.AdviceOfferType adviceOfferType;
        public BoosterType adviceBoosterId;
        public string lastWinStreakId;
        public bool isSugarRushSkipped;

        /// <summary>
        /// Only the two strings are set, to empty, so they are not null when sent; numbers, bools
        /// and enums start at their defaults.
        /// </summary>
        public BookKeepingMatchThreeAnalyticsData()
        {
            currentLevelName = string.Empty;
            lastWinStreakId = string.Empty;
        }
    }
}
