/// <summary>
/// Holds the string keys that offer conditions carry in their "type" field. Because each value is
/// produced with nameof, it equals its own identifier, so the JSON type "PLAYER_LEVEL" matches
/// PLAYER_LEVEL. The values are const, which lets OfferBundle.ParseCondition use them as switch
/// case labels. Matching uses ordinal string equality, so a key that differs only in case does not
/// match.
/// </summary>
public class ConditionTypes
{
    public const string HAS_ONLINE_OFFER = nameof(HAS_ONLINE_OFFER);
    public const string DONT_SHOW_IF_REJECTED = nameof(DONT_SHOW_IF_REJECTED);
    public const string SHOWED_OFFERS_MAX_AMOUNT = nameof(SHOWED_OFFERS_MAX_AMOUNT);
    
    public const string PLAYER_LEVEL = nameof(PLAYER_LEVEL);
    public const string FINISHED_AREA = nameof(FINISHED_AREA);
    public const string PLAYER_COINS = nameof(PLAYER_COINS);
    public const string PLAYER_LIVES = nameof(PLAYER_LIVES);
    public const string HAS_INFINITE_LIVES = nameof(HAS_INFINITE_LIVES);
    public const string TOTAL_IAP_COUNT = nameof(TOTAL_IAP_COUNT);
    public const string TOTAL_IAP_TRANSACTION = nameof(TOTAL_IAP_TRANSACTION);
    public const string IS_MAGIC_WAND_UNLOCKED = nameof(IS_MAGIC_WAND_UNLOCKED);
    public const string MAGIC_WAND_AMOUNT = nameof(MAGIC_WAND_AMOUNT);
    public const string IS_RAINBOW_UNLOCKED = nameof(IS_RAINBOW_UNLOCKED);
    public const string RAINBOW_AMOUNT = nameof(RAINBOW_AMOUNT);
    public const string IS_URN_SCEPTER_UNLOCKED = nameof(IS_URN_SCEPTER_UNLOCKED);
    public const string URN_SCEPTER_AMOUNT = nameof(URN_SCEPTER_AMOUNT);
    public const string IS_DOUBLE_ARCHER_UNLOCKED = nameof(IS_DOUBLE_ARCHER_UNLOCKED);
    public const string DOUBLE_ARCHER_AMOUNT = nameof(DOUBLE_ARCHER_AMOUNT);
    public const string ANY_UNLOCKED_BOOSTER_AMOUNT = nameof(ANY_UNLOCKED_BOOSTER_AMOUNT);
}

/// <summary>
/// Each operator name equals its identifier; for example, GTE holds "GTE".
/// </summary>
public class OperatorConst
{
    public const string EQ = nameof(EQ);
    public const string GTE = nameof(GTE);
    public const string LTE = nameof(LTE);
    public const string GT = nameof(GT);
    public const string LT = nameof(LT);
}
