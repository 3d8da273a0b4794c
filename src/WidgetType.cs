/// <summary>
/// Lists five widget kinds: a reward, three offer variants and a win-streak reward.
/// </summary>
public enum WidgetType
{
    REWARD,
    LOCAL_OFFER,
    SPECIAL_OFFER,
    IAP_OFFER,
    WIN_STREAK_REWARD
}
