/// <summary>
/// One reward: what is given and how much. RewardClaimerSystem credits it, RewardSpriteData shows it.
/// </summary>
public interface IRewardData
{
    Fentaza.Dreamscapes.IAPPrizeType RewardType { get; set; }
    int Amount { get; set; }
}
