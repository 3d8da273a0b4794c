/*
 * Maps each reward kind to the sprite set in the asset and builds the sprite-and-amount pairs that
 * reward views show. Every conversion goes through GetSprite. Booster rewards prefer the booster's
 * own icon and fall back to the sprite for their reward kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// The picture of each reward kind, and the conversion of rewards to what reward elements show.
    /// </summary>
    [CreateAssetMenu(fileName = "RewardSpriteData", menuName = "Data/RewardSpriteData")]
    public class RewardSpriteData : ScriptableObject
    {
        [Serializable]
        public class RewardSprite
        {
            public IAPPrizeType rewardType;
            public Sprite sprite;
        }

        public List<RewardSprite> rewardSprites = new List<RewardSprite>();

        /// <summary>
        /// Null for a kind with no picture set.
        /// </summary>
        public Sprite GetSprite(IAPPrizeType rewardType)
        {
            // Find returns the first match, so if a kind is listed twice, only its first sprite is
            // used.
            var entry = rewardSprites.Find(x => x.rewardType == rewardType);
            return entry != null ? entry.sprite : null;
        }

        public List<IRewardViewData> ConvertRewardsToRewardViewDatas(List<IRewardData> rewards)
        {
            // Amounts pass through unchanged; a kind with no entry yields a view with a null
            // sprite.
            return rewards.ConvertAll(x => (IRewardViewData)new RewardViewData(GetSprite(x.RewardType), x.Amount));
        }

        public List<IRewardViewData> ConvertRewardDataToRewardViewData(RewardModel[] rewards)
        {
            // The array is copied into a new list before conversion, so the caller's array is left
            // untouched.
            return ConvertRewardsToRewardViewDatas(new List<IRewardData>(rewards));
        }

        /// <summary>
        /// A booster reward shows the booster's own icon.
        /// </summary>
        public List<IRewardViewData> ConvertBoosterToRewardViewData(BoosterData boosterData, int amount)
        {
            IAPPrizeType rewardType = BoosterPrizeType(boosterData.boosterType);
            // Only a missing booster icon falls back to the table; for example, a shovel with no
            // icon shows the BOOSTER_SHOVEL sprite.
            Sprite sprite = boosterData.boosterIcon != null ? boosterData.boosterIcon : GetSprite(rewardType);
            return new List<IRewardViewData> { new RewardViewData(sprite, amount) };
        }

        public List<IRewardViewData> GetRewardViewData(IAPPrizeType rewardType, int amount)
        {
            return new List<IRewardViewData> { new RewardViewData(GetSprite(rewardType), amount) };
        }

        private static IAPPrizeType BoosterPrizeType(BoosterType boosterType)
        {
            switch (boosterType)
            {
                case BoosterType.RAINBOW: return IAPPrizeType.BOOSTER_RAINBOW;
                case BoosterType.DOUBLE_FLYING: return IAPPrizeType.BOOSTER_DOUBLE_FLYING;
                case BoosterType.SHOVEL: return IAPPrizeType.BOOSTER_SHOVEL;
                // Any booster type not listed, not just the stripe area booster, maps to
                // BOOSTER_STRIPE_AREA.
                default: return IAPPrizeType.BOOSTER_STRIPE_AREA;
            }
        }

        /// <summary>
        /// Its values are set only in the constructor, so a view data object cannot change after it
        /// is built.
        /// </summary>
        private class RewardViewData : IRewardViewData
        {
            public RewardViewData(Sprite sprite, int amount)
            {
                RewardSprite = sprite;
                Amount = amount;
            }

            public Sprite RewardSprite { get; private set; }
            public int Amount { get; private set; }
        }
    }
}
