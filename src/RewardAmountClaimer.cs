/*
 * Returns a reward's stored amount; a subclass can override GetAmount to compute a different one.
 */
using UnityEngine;
using UnityEngine.Events;

public class RewardAmountClaimer
{
    public virtual int GetAmount(IRewardData rewardData)
    {
        return rewardData.Amount;
    }
}
