using System;

/// <summary>
/// Clock helpers shared by timers, offers and analytics. Unix timestamps are seconds since
/// 1970-01-01 UTC.
/// </summary>
public static class DateTimeUtility
{
    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static double GetUnixTimestampNow()
    {
        return (DateTime.UtcNow - UnixEpoch).TotalSeconds;
    }

    public static DateTime NowUTC()
    {
        return DateTime.UtcNow;
    }

    /// <summary>
    /// The hour of the day in UTC with the minutes as a fraction, e.g. 13:30 UTC gives 13.5.
    /// </summary>
    public static float DateTime_GetCurrentUTC(DateTime dateTime)
    {
        DateTime utc = dateTime.ToUniversalTime();
        return utc.Hour + utc.Minute / 60f;
    }

    /// <summary>
    /// "mm:ss" under an hour, "hh:mm:ss" under a day, "Nd hh:mm:ss" beyond; negative spans read as
    /// zero.
    /// </summary>
    public static string ToTimeString(this TimeSpan timeSpan)
    {
        if (timeSpan < TimeSpan.Zero)
            timeSpan = TimeSpan.Zero;
        if (timeSpan.TotalDays >= 1)
            return string.Format("{0}d {1:00}:{2:00}:{3:00}", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        if (timeSpan.TotalHours >= 1)
            return string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        return string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
    }
}
