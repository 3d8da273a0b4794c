using UnityEngine;

/// <summary>
/// What a reward element shows: the reward's kind, its picture and its amount.
/// </summary>
public interface IRewardViewData
{
    Fentaza.Dreamscapes.IAPPrizeType RewardType { get; }
    Sprite RewardSprite { get; }
    int Amount { get; }
}
