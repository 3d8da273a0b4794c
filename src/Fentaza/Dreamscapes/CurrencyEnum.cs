namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Which of the player's currencies changed; carried by CurrencyChangedSignal.
    /// </summary>
    public enum CurrencyEnum
    {
        COIN,
        STAR,
        LIFE,
        BOOSTER,
        SHOVEL
    }
}
