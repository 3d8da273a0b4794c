/*
 * Builds offer records from two sources. Local offers are read field by field from a Newtonsoft
 * JToken. Online offers are built from an Announcement whose action data is cast to
 * OpenIAPActionData. Only local offers carry conditions: each JSON entry is parsed into a
 * SegmentedOfferCondition, with the payload class chosen from the condition type so that the
 * evaluators can cast it later. Online offers get null conditions, priority 0, an empty discount
 * text and an empty reset list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Fentaza.Dreamscapes;

public class OfferBundle
{
    public string ID;
    public string iapID;
    public float duration;
    public int maxTransaction;
    public string imagePath;
    public int widgetID;
    public string displayedDiscountValue;
    public int priority;
    /// <summary>
    /// This is null for online offers, so code that iterates it must check for null first.
    /// </summary>
    public List<SegmentedOfferCondition> conditions;
    public List<GenericReward> rewards;
    public OfferBundleTypes offerBundleType;
    /// <summary>
    /// This is null for local offers and comes from the action data for online offers.
    /// </summary>
    public DateTime? expiryDate;
    public List<string> resetRejectedOffers;

    /// <summary>
    /// Every key read here must be present. A missing key makes the indexer return null, and
    /// calling ToObject on that null throws.
    /// </summary>
    public static OfferBundle CreateLocalOffer(JToken jToken)
    {
        return new OfferBundle
        {
            ID = jToken["ID"].ToObject<string>(),
            iapID = jToken["iapID"].ToObject<string>(),
            duration = jToken["duration"].ToObject<float>(),
            expiryDate = null,
            maxTransaction = jToken["maxTransaction"].ToObject<int>(),
            imagePath = jToken["imagePath"].ToObject<string>(),
            widgetID = jToken["widgetID"].ToObject<int>(),
            displayedDiscountValue = jToken["displayedDiscountValue"].ToObject<string>(),
            priority = jToken["priority"].ToObject<int>(),
            conditions = ParseConditionList(jToken["conditions"]),
            rewards = jToken["rewards"].ToObject<List<GenericReward>>(),
            offerBundleType = OfferBundleTypes.LOCAL,
            resetRejectedOffers = jToken["resetRejectedOffers"].ToObject<List<string>>()
        };
    }

    /// <summary>
    /// If the announcement's action data is not OpenIAPActionData, the cast throws
    /// InvalidCastException.
    /// </summary>
    public static OfferBundle CreateOnlineOffer(Announcement announcement)
    {
        OpenIAPActionData actionData = (OpenIAPActionData)announcement.GetAction().actionData;

        return new OfferBundle
        {
            ID = announcement.GetId(),
            iapID = actionData.iapBundleName,
            duration = actionData.encounterTime,
            expiryDate = actionData.expiryDate,
            maxTransaction = actionData.maximumTransactionCount,
            imagePath = announcement.GetLocalizedImageURL(),
            widgetID = actionData.widgetID,
            displayedDiscountValue = string.Empty,
            priority = 0,
            conditions = null,
            rewards = actionData.rewards,
            offerBundleType = OfferBundleTypes.ONLINE,
            resetRejectedOffers = new List<string>()
        };
    }

    /// <summary>
    /// Expects a JSON array, which is read by index. An empty array gives an empty list, and a
    /// missing "conditions" token makes Count throw.
    /// </summary>
    static List<SegmentedOfferCondition> ParseConditionList(JToken jToken)
    {
        List<SegmentedOfferCondition> segmentedOfferConditions = new List<SegmentedOfferCondition>();
        for (int i = 0; i < jToken.Count(); i++)
        {
            segmentedOfferConditions.Add(ParseCondition(jToken[i]));
        }

        return segmentedOfferConditions;
    }

    static SegmentedOfferCondition ParseCondition(JToken jToken)
    {
        string type = jToken["type"].ToString();
        // An unrecognised type keeps this empty payload. Such a type never equals any evaluator
        // key, so it always evaluates to false.
        OfferPayload payload = new OfferPayload();

        switch (type)
        {
            // These are the types whose evaluators read a RelationalOperatorOfferPayload. A new
            // comparison type must be added here, because otherwise the default empty payload
            // makes the evaluator's cast fail.
            case ConditionTypes.PLAYER_COINS:
            case ConditionTypes.PLAYER_LEVEL:
            case ConditionTypes.PLAYER_LIVES:
            case ConditionTypes.FINISHED_AREA:
            case ConditionTypes.RAINBOW_AMOUNT:
            case ConditionTypes.TOTAL_IAP_COUNT:
            case ConditionTypes.MAGIC_WAND_AMOUNT:
            case ConditionTypes.URN_SCEPTER_AMOUNT:
            case ConditionTypes.DOUBLE_ARCHER_AMOUNT:
            case ConditionTypes.TOTAL_IAP_TRANSACTION:
            case ConditionTypes.ANY_UNLOCKED_BOOSTER_AMOUNT:
            case ConditionTypes.SHOWED_OFFERS_MAX_AMOUNT:
                payload = jToken["payload"].ToObject<RelationalOperatorOfferPayload>();
                break;
            // These are the types whose evaluators never read the payload.
            case ConditionTypes.HAS_ONLINE_OFFER:
            case ConditionTypes.HAS_INFINITE_LIVES:
            case ConditionTypes.IS_RAINBOW_UNLOCKED:
            case ConditionTypes.IS_MAGIC_WAND_UNLOCKED:
            case ConditionTypes.IS_URN_SCEPTER_UNLOCKED:
            case ConditionTypes.IS_DOUBLE_ARCHER_UNLOCKED:
            case ConditionTypes.DONT_SHOW_IF_REJECTED:
                payload = jToken["payload"].ToObject<OfferPayload>();
                break;
            default:
                break;
        }

        return new SegmentedOfferCondition
        {
            type = type,
            payload = payload
        };
    }
}

/// <summary>
/// Base class that every condition payload derives from. It has no fields of its own.
/// </summary>
public class OfferPayload
{
    
}
