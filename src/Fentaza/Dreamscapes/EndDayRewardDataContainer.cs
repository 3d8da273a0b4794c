/*
 * Serializable tables mapping an area and day to rewards, with a default list when no entry
 * matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    [Serializable]
    public class EndDayRewardData
    {
        public int areaIndex;
        public int dayIndex;
        public List<GenericReward> Rewards;
    }

    [Serializable]
    public class EndDayRewardDataContainer
    {
        public List<GenericReward> defaultRewards;
        public List<EndDayRewardData> endDayRewardDataList;

        public List<GenericReward> GetEndDayReward(int area, int day)
        {
            // Find returns the first matching entry, so a duplicated area and day pair uses only
            // the earlier one; the list itself is returned, not a copy.
            var endDayRewardData =
                endDayRewardDataList.Find(x => x.areaIndex == area && x.dayIndex == day);
            if (endDayRewardData != null)
            {
                return endDayRewardData.Rewards;
            }

            return defaultRewards;
        }
    }
}
