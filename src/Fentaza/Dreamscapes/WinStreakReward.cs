/*
 * Serializable config for win-streak tiers: each tier holds the streak count at which it applies
 * and the rewards it grants, and each reward is a type with an amount.
 */
using System.Collections.Generic;

namespace Fentaza.Dreamscapes {
	[System.Serializable]
	public class WinStreakRewardAmountData {
		public WinStreakRewardType rewardType;
		public int amount;

		public WinStreakRewardAmountData ()
		{
		}

		public WinStreakRewardAmountData (WinStreakRewardType rewardType, int amount)
		{
			this.rewardType = rewardType;
			this.amount = amount;
		}
	}

	[System.Serializable]
	public class WinStreakRewardData {
		public List<WinStreakRewardAmountData> rewards;
		public int winStreakCount = 1;

		/// <summary>
		/// The default constructor gives a streak count of 1 and an empty reward list, so a tier
		/// created this way has no null list.
		/// </summary>
		public WinStreakRewardData ()
		{
			winStreakCount = 1;
			rewards = new List<WinStreakRewardAmountData> ();
		}

		public WinStreakRewardData (int winStreakCount, List<WinStreakRewardAmountData> winStreakAmountDataList)
		{
			this.winStreakCount = winStreakCount;
			this.rewards = winStreakAmountDataList;
		}
	}
}
