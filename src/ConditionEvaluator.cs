/*
 * Decides whether one segmented offer condition holds for the current player and an inspected
 * offer. Each entry in the OR chain is an extension check that returns false unless the
 * condition's type equals its key, so only an entry with a matching key can produce true. Player
 * values come from an injected adapter. Each entry's arguments are read before its call, so
 * adapter properties are read for every entry up to the first one that returns true.
 */
using Zenject;

public class ConditionEvaluator
{
    /// <summary>
    /// Filled by Zenject. It must be injected before Evaluate runs, because every entry in the
    /// chain reads from it.
    /// </summary>
    [Inject] 
    protected ISegmentedOfferDataAdapter dataAdapter;

    /// <summary>
    /// Returns true when an entry keyed to the condition's type passes its check. An unrecognised
    /// type falls through every entry and gives false. For example, a HAS_INFINITE_LIVES condition
    /// gives false when dataAdapter.HasInfiniteLives is false.
    /// </summary>
    public bool Evaluate(SegmentedOfferCondition condition, OfferBundle inspectedOffer)
    {
        // inspectedOffer must be non-null, because the rejected-offer and showed-offer entries
        // read its ID whenever the first entry returns false.
        if (condition.Evaluate_Exist(ConditionTypes.HAS_ONLINE_OFFER, dataAdapter.HasOnlineOffer)
            || condition.Evaluate_RejectedOffers(dataAdapter.RejectedOffers, inspectedOffer.ID) 
            || condition.Evaluate_MaxCountShowedOffers(dataAdapter.ShowedOffers, inspectedOffer.ID)
            || condition.Evaluate_RelationalComparison(ConditionTypes.PLAYER_LEVEL, dataAdapter.PlayerLevel)
            || condition.Evaluate_RelationalComparison(ConditionTypes.FINISHED_AREA, dataAdapter.PlayerArea)
            || condition.Evaluate_RelationalComparison(ConditionTypes.PLAYER_COINS, dataAdapter.PlayerCoins)
            || condition.Evaluate_RelationalComparison(ConditionTypes.PLAYER_LIVES, dataAdapter.PlayerLives)
            || condition.Evaluate_Exist(ConditionTypes.HAS_INFINITE_LIVES, dataAdapter.HasInfiniteLives)
            || condition.Evaluate_RelationalComparison(ConditionTypes.TOTAL_IAP_COUNT, dataAdapter.TotalIapCount)
            || condition.Evaluate_RelationalComparison(ConditionTypes.TOTAL_IAP_TRANSACTION, dataAdapter.TotalIapTransaction)
            || condition.Evaluate_Exist(ConditionTypes.IS_MAGIC_WAND_UNLOCKED, dataAdapter.IsMagicWandBoosterUnlocked)
            || condition.Evaluate_RelationalComparison(ConditionTypes.MAGIC_WAND_AMOUNT, dataAdapter.MagicWandBoosterAmount)
            || condition.Evaluate_Exist(ConditionTypes.IS_RAINBOW_UNLOCKED, dataAdapter.IsRainbowBoosterUnlocked)
            || condition.Evaluate_RelationalComparison(ConditionTypes.RAINBOW_AMOUNT, dataAdapter.RainbowBoosterAmount)
            || condition.Evaluate_Exist(ConditionTypes.IS_URN_SCEPTER_UNLOCKED, dataAdapter.IsUrnScepterBoosterUnlocked)
            || condition.Evaluate_RelationalComparison(ConditionTypes.URN_SCEPTER_AMOUNT, dataAdapter.UrnScepterBoosterAmount)
            || condition.Evaluate_Exist(ConditionTypes.IS_DOUBLE_ARCHER_UNLOCKED, dataAdapter.IsDoubleArcherBoosterUnlocked)
            || condition.Evaluate_RelationalComparison(ConditionTypes.DOUBLE_ARCHER_AMOUNT, dataAdapter.DoubleArcherBoosterAmount)
            || condition.Evaluate_AnyUnlockedBoosterAmount(dataAdapter))
        {
            return true;
        }

        return false;
    }
}
