/*
 * Multiplier target keys, each tagged with a string through CodeBureau's StringValue attribute.
 */
using CodeBureau;

public enum MultiplierTargetKey
{
    [StringValue("")]
    NONE,
    [StringValue("NORMAL_WIN_DUST")]
    NORMAL_WIN_DUST,
    [StringValue("IAP_COIN")]
    IAP_COIN
}
