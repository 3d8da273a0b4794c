/*
 * A serializable reward record that holds a prize type and an amount and exposes both through
 * IRewardData's properties.
 */
using System;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    [Serializable]
	public class GenericReward : IRewardData
	{
		[SerializeField] IAPPrizeType rewardType;
		[SerializeField] int amount;

		public IAPPrizeType RewardType
		{
			get { return rewardType; }
			set { rewardType = value; }
		}

		public int Amount
		{
			get { return amount; }
			set { amount = value; }
		}

	}
}
