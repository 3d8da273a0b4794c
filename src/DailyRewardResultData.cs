/*
 * Gives the shape of the daily-reward JSON from the server: a list of days, each with a claim
 * date, a claimed flag and rewards, plus the index of the day to claim now.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class DailyRewardResultData
{
    /// <summary>
    /// Index into dayRewardList; -1 marks no day to claim, which BookKeepingDailyRewardData uses to
    /// clear its unseen copy.
    /// </summary>
    public int claimTarget = -1;
    public string created = null;
    public List<DailyRewardDayResultData> dayRewardList = null;

    public DailyRewardDayResultData GetCurrentDayReward
    {
        get
        {
            // A missing list or any index outside it, including -1, gives null rather than
            // throwing.
            if (dayRewardList != null && claimTarget >= 0 && claimTarget < dayRewardList.Count)
            {
                return dayRewardList[claimTarget];
            }
            return null;
        }
    }

    public DateTime Created
    {
        get
        {
            DateTime result = DateTime.Now;
            DateTime.TryParse(created, out result);
            return result;
        }
    }
}

[Serializable]
public class DailyRewardDayResultData
{
    public string claimDate = null;
    public bool isClaimed = false;
    public List<GenericReward> rewards = null;

    public DateTime ClaimDate
    {
        get
        {
            DateTime result = DateTime.Now;
            DateTime.TryParse(claimDate, out result);
            return result;
        }
    }
}
