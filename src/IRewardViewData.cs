using UnityEngine;

/// <summary>
/// What a reward element shows: its picture and its amount.
/// </summary>
public interface IRewardViewData
{
    Sprite RewardSprite { get; }
    int Amount { get; }
}
