/*
 * Holds what the reward window shows as observable state: a title, the reward items and the
 * day-complete reward items, with setters that replace each collection wholesale.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    public class BookKeepingRewardData
    {
        public StringReactiveProperty rewardTitle;
        public ReactiveCollection<IRewardViewData> rewardViewData;
        public ReactiveCollection<IRewardViewData> dayCompleteRewardViewData;

        public string dailyRewardId;

        /// <summary>
        /// While true, the reward window blocks input behind it.
        /// </summary>
        public BoolReactiveProperty rewardBlockerEnabled;

        public BookKeepingRewardData()
        {
            rewardTitle = new StringReactiveProperty(string.Empty);
            rewardViewData = new ReactiveCollection<IRewardViewData>();
            dayCompleteRewardViewData = new ReactiveCollection<IRewardViewData>();
            // Starts true, so the blocker is on until a caller turns it off.
            rewardBlockerEnabled = new BoolReactiveProperty(true);
        }

        public void SetRewardTitle(string title)
        {
            rewardTitle.Value = title;
        }

        public void SetRewardViewData(List<IRewardViewData> reward)
        {
            // Clearing first makes this a replace, not an append; subscribers see one reset then
            // one add per item, and a null list throws after the clear has already run.
            rewardViewData.Clear();
            for (int i = 0; i < reward.Count; ++i)
            {
                rewardViewData.Add(reward[i]);
            }
        }

        public void SetDayCompleteRewardViewData(List<IRewardViewData> reward)
        {
            // Same replace pattern as SetRewardViewData, for the day-complete list.
            dayCompleteRewardViewData.Clear();
            for (int i = 0; i < reward.Count; ++i)
            {
                dayCompleteRewardViewData.Add(reward[i]);
            }
        }
    }
}
