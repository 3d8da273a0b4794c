/*
 * Serializable config types for the win-level reward. A checkpoint pairs a win count with a list
 * of prizes. Each prize exposes its type and amount through IRewardData, so the shared reward
 * claim and reward view code can accept it.
 */
using System.Collections.Generic;

namespace Fentaza.Dreamscapes {
    [System.Serializable]
    public class WinLevelRewardAmountData : IRewardData {
        public IAPPrizeType rewardType;
        public int amount;

        public WinLevelRewardAmountData ()
        {
        }

        public WinLevelRewardAmountData (IAPPrizeType rewardType, int amount)
        {
            this.rewardType = rewardType;
            this.amount = amount;
        }

        /// <summary>
        /// These properties wrap the public fields, which stay public for serialization, so reads
        /// and writes through IRewardData change the same values.
        /// </summary>
        public IAPPrizeType RewardType {
            get {
                return this.rewardType;
            }
            set {
                this.rewardType = value;
            }
        }

        public int Amount {
            get {
                return this.amount;
            }
            set {
                this.amount = value;
            }
        }
    }

    [System.Serializable]
    public class WinLevelRewardData {
        public List<WinLevelRewardAmountData> rewards;
        public int winLevelCount = 1;

        public WinLevelRewardData ()
        {
            winLevelCount = 1;
            rewards = new List<WinLevelRewardAmountData> ();
        }

        /// <summary>
        /// Keeps the given list itself rather than a copy, so later changes to that list show up in
        /// this checkpoint.
        /// </summary>
        public WinLevelRewardData (int winLevelCount, List<WinLevelRewardAmountData> winLevelAmountDataList)
        {
            this.winLevelCount = winLevelCount;
            this.rewards = winLevelAmountDataList;
        }
    }
}
