using System.Collections.Generic;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// The day-complete rewards summed for analytics: coins, and clown boosters (the rainbow).
    /// </summary>
    public class RewardDayData
    {
        public int coin;
        public int clown;

        public RewardDayData(List<GenericReward> rewards)
        {
            foreach (var reward in rewards)
            {
                if (reward.RewardType == IAPPrizeType.COIN)
                    coin += reward.Amount;
                else if (reward.RewardType == IAPPrizeType.BOOSTER_RAINBOW)
                    clown += reward.Amount;
            }
        }
    }
}
