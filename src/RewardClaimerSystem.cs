/*
 * Grants rewards to the player by turning each reward type into a call on the player-state,
 * booster or life system. The amount comes from a RewardAmountClaimer passed by the caller or,
 * when none is given, from the injected default.
 */
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UnityEngine.Events;
using UnityEngine;
using Zenject;

public class RewardClaimerSystem
{
	[Inject] PlayerStateDataMutator playerStateDataMutator;
	[Inject] PlayerBoosterDataMutator playerBoosterDataMutator;
	[Inject] RewardAmountClaimer rewardAmountClaimer;
	[Inject] LifeSystem lifeSystem;

	public void ClaimReward(IRewardData rewardData, RewardAmountClaimer rewardClaimer = null)
	{
		int amount = 0;

		if (rewardClaimer != null)
		{
			amount = rewardClaimer.GetAmount(rewardData);
		}
		else 
		{
			amount = rewardAmountClaimer.GetAmount(rewardData);
		}

		ClaimReward(rewardData, amount);
	}

	/// <summary>
	/// Types not listed in the switch are logged but grant nothing, and REPLENISH_LIFE ignores the
	/// amount.
	/// </summary>
	public void ClaimReward(IRewardData rewarData, int amount)
	{
		Debug.LogFormat("Claim Reward {0} x {1}", rewarData.RewardType, amount);
		switch (rewarData.RewardType)
		{
			case IAPPrizeType.COIN:
				playerStateDataMutator.AddCoin(amount);
				break;
			case IAPPrizeType.LIFE:
				playerStateDataMutator.AddLife(amount);
				break;
			case IAPPrizeType.BOOSTER_SHOVEL:
				playerBoosterDataMutator.AddShovel(amount);
				break;
			case IAPPrizeType.BOOSTER_STRIPE_AREA:
				playerBoosterDataMutator.AddBoosterAmount(BoosterType.STRIPE_AREA, amount);
				break;
			case IAPPrizeType.BOOSTER_RAINBOW:
				playerBoosterDataMutator.AddBoosterAmount(BoosterType.RAINBOW, amount);
				break;
			case IAPPrizeType.BOOSTER_DOUBLE_FLYING:
				playerBoosterDataMutator.AddBoosterAmount(BoosterType.DOUBLE_FLYING, amount);
				break;
			case IAPPrizeType.REPLENISH_LIFE:
				lifeSystem.ReplenishLife();
				break;
		}
	}

	/// <summary>
	/// Claims the rewards in list order, each through the same optional claimer; the count is read
	/// once before the loop.
	/// </summary>
	public void ClaimRewardList<T>(List<T> rewards, RewardAmountClaimer rewardClaimer = null) where T : IRewardData
	{
		for (int i = 0, len = rewards.Count; i < len; i++)
		{
			ClaimReward(rewards[i], rewardClaimer);
		}
	}

}
