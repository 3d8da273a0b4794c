/// <summary>
/// What the advice window offers for its suggested booster: to buy it or to use one already owned.
/// </summary>
public enum AdviceType
{
    BUY,
    USE
}
