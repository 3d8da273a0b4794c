using System;
using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Analytics state of the running session: the event counter and the results of the level and
    /// periodic challenge checks, sent with the next events.
    /// </summary>
    public class BookKeepingAnalyticsData
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public int eventCount;

        public bool isLevelUpdateAvailable;
        public bool isLevelUpdateSuccess;
        public AnalyticsConst.LevelUpdateCondition levelUpdateCondition;
        public AnalyticsConst.PeriodicLevelCheckSource periodicLevelCheckSource;
        public AnalyticsConst.PeriodicLevelCheckResult periodicLevelCheckResult;
        public AnalyticsConst.BoosterFrom boosterFrom;

        /// <summary>
        /// The day number of the date's UTC calendar day, counted from 1970-01-01. Two times on the
        /// same UTC day give the same number, the next day one more.
        /// </summary>
        public int GetDayCount(DateTime date)
        {
            return (int)(date.ToUniversalTime().Date - UnixEpoch).TotalDays;
        }

        public void SetLevelUpdateAvailable(bool isAvailable, bool isSuccess)
        {
            isLevelUpdateAvailable = isAvailable;
            isLevelUpdateSuccess = isSuccess;
        }

        public void SetLevelUpdateResult(bool isSuccess)
        {
            isLevelUpdateSuccess = isSuccess;
        }
    }
}
