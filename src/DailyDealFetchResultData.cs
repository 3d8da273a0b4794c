using System;
using Zenject;

[Serializable]
/// <summary>
/// Class data that matches COTC Fetch result.
/// </summary>
public class DailyDealFetchResultData
{
    /// <summary>
    /// remainingTime is in seconds, because BookKeepingDailyDealData turns it into a TimeSpan with
    /// FromSeconds.
    /// </summary>
    public string created;
    public DailyDealData[] dailyDealData;
    public float remainingTime;
}
