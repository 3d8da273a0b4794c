/*
 * Extends loadout data with checkpoint progress for event levels. The constructor starts with an
 * empty checkpoint model, and WithRewardedLevelList replaces it with one built from the level list
 * and the claimed IDs. SetProgress then changes only the current progress on whichever model is
 * held.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace Fentaza.Dreamscapes
{
	public class LoadoutEventData : LoadoutData
	{
        public ProgressCheckPointViewData progressCheckPointData;

        public LoadoutEventData(LevelGoalModel levelGoalModel, bool retry) : base(levelGoalModel, retry)
        {
			progressCheckPointData = new ProgressCheckPointViewData();
		}

		public LoadoutEventData WithRewardedLevelList(int currentProgress, List<LevelRewardData> levels, List<string> claimedReward)
        {
            progressCheckPointData = new ProgressCheckPointViewData(currentProgress, levels, claimedReward);
            return this;
		}

        public void SetProgress(int progress)
        {
            progressCheckPointData.levelProgress = progress;
        }
    }
}
