/*
 * Holds one check for each kind of offer condition. Each check first compares condition.type with
 * its key and returns false on a mismatch. Comparison kinds send the player value and the
 * condition's RelationalOperatorOfferPayload to RelationalOperatorHelper.DoComparison. Flag kinds
 * return the player flag unchanged. The rejected-offer and showed-offer kinds test the inspected
 * offer ID against lists of offer IDs.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public static class ConditionEvaluatorExtensions
{
   
    /// <summary>
    /// The direct cast throws InvalidCastException if the payload is not a
    /// RelationalOperatorOfferPayload. OfferBundle.ParseCondition creates that payload class for
    /// every comparison type it lists.
    /// </summary>
    public static bool Evaluate_RelationalComparison(this SegmentedOfferCondition condition, string key, int playerData)
    {
        if (condition.type != key) 
            return false;

        return RelationalOperatorHelper.DoComparison(playerData, (RelationalOperatorOfferPayload)condition.payload);
    }

    /// <summary>
    /// Same as the int overload, except that the player value is passed to DoComparison as a float.
    /// </summary>
    public static bool Evaluate_RelationalComparison(this SegmentedOfferCondition condition, string key, float playerData)
    {
        if (condition.type != key)
            return false;

        return RelationalOperatorHelper.DoComparison(playerData, (RelationalOperatorOfferPayload)condition.payload);
    }

    /// <summary>
    /// The payload is ignored, so for a matching type the result is exactly the player flag.
    /// </summary>
    public static bool Evaluate_Exist(this SegmentedOfferCondition condition, string key, bool playerData)
    {
        if (condition.type != key)
            return false;

        return playerData;
    }

    /// <summary>
    /// Returns true for an offer that has not been rejected and false for one that has.
    /// rejectedOffers is typed as IEnumerable, so the LINQ Contains is used, and it throws if the
    /// list is null.
    /// </summary>
    public static bool Evaluate_RejectedOffers(this SegmentedOfferCondition condition, IEnumerable<string> rejectedOffers, string inspectedOfferID)
    {
        if (condition.type != ConditionTypes.DONT_SHOW_IF_REJECTED)
            return false;

        bool evaluationResult = true;
        if (rejectedOffers.Contains(inspectedOfferID))
        {
            evaluationResult = false;
            return evaluationResult;
        }

        return evaluationResult;
    }

    /// <summary>
    /// An offer that has never been shown passes without any comparison. Otherwise the number of
    /// times its ID appears is compared with the payload. For example, showedOffers [A, B, A] with
    /// A inspected gives a count of 2. Because of the `as` cast, a payload of another class reaches
    /// DoComparison as null.
    /// </summary>
    public static bool Evaluate_MaxCountShowedOffers(this SegmentedOfferCondition condition, IEnumerable<string> showedOffers, string inspectedOfferID)
    {
        if (condition.type != ConditionTypes.SHOWED_OFFERS_MAX_AMOUNT)
            return false;

        RelationalOperatorOfferPayload payload = condition.payload as RelationalOperatorOfferPayload;

        bool checkResult = true;
        if (showedOffers.Contains(inspectedOfferID) == false)
        {
            return checkResult;
        }

        IEnumerable<string> targetOffers = from offer in showedOffers
                                           where offer == inspectedOfferID
                                           select offer;

        checkResult = RelationalOperatorHelper.DoComparison(targetOffers.Count(), payload);
        return checkResult;
    }

    /// <summary>
    /// Passes if any unlocked booster's amount satisfies the shared payload comparison. The
    /// &amp;&amp; skips the comparison for locked boosters, so a locked booster never counts. For
    /// example, a locked rainbow and an unlocked wand whose amount passes gives true.
    /// </summary>
    public static bool Evaluate_AnyUnlockedBoosterAmount(this SegmentedOfferCondition condition, ISegmentedOfferDataAdapter dataAdapter)
    {
        if(condition.type != ConditionTypes.ANY_UNLOCKED_BOOSTER_AMOUNT)
        {
            return false;
        }

        var payload = (RelationalOperatorOfferPayload)condition.payload;

        bool rainbow = dataAdapter.IsRainbowBoosterUnlocked && RelationalOperatorHelper.DoComparison(dataAdapter.RainbowBoosterAmount, payload);
        bool urn = dataAdapter.IsUrnScepterBoosterUnlocked && RelationalOperatorHelper.DoComparison(dataAdapter.UrnScepterBoosterAmount,payload);
        bool archer = dataAdapter.IsDoubleArcherBoosterUnlocked && RelationalOperatorHelper.DoComparison(dataAdapter.DoubleArcherBoosterAmount,payload);
        bool wand = dataAdapter.IsMagicWandBoosterUnlocked && RelationalOperatorHelper.DoComparison(dataAdapter.MagicWandBoosterAmount,payload);

        return rainbow || urn || archer || wand;
    }

}
