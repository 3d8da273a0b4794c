/*
 * Answers the segmented offer system's questions about player state and offer eligibility by
 * reading injected stores and player data. HasActiveOffer and HasOnlineOffer combine a
 * purchase-cap check with an end-date check. HasActiveOffer can also change state: it fires a
 * rejection signal and clears an expired active offer. The remaining properties turn player
 * counters and booster data into plain values.
 */
using System;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using UnityEngine;
using Zenject;

public class SOLLERIOSegmentedOfferDataAdapter : ISegmentedOfferDataAdapter
{
    [Inject]
    SegmentedOfferStore segmentedOfferStore;
    [Inject]
    BookKeepingPlayerData bookKeepingPlayerData;
    [Inject]
    PlayerStateData playerStateData;
    [Inject]
    PlayerIAPData playerIapData;
    [Inject]
    PlayerIAPDataMutator playerIapDataMutator;
    [Inject]
    PlayerBoosterDataMutator playerBoosterDataMutator;
    [Inject]
    IAPOfferSignal iapOfferSignal;

    /// <summary>
    /// Order matters: a capped offer returns false without being reset, while an offer past its end
    /// date fires OFFER_REJECTED and is cleared. The signal fires before ResetActiveOffer, so
    /// listeners that read the store's active offer, as HandleIapOfferEvent does, still find it
    /// set.
    /// </summary>
    public bool HasActiveOffer
    {
        get
        {
            if (segmentedOfferStore.activeOfferBundle == null)
                return false;

            //Max Transaction Check
            if (IsOfferReachMaxTransactionCap(segmentedOfferStore.activeOfferBundle))
                return false;

            //Date Time Check
            if (IsOfferDateValid(segmentedOfferStore.activeOfferBundle))
                return true;

            //Rejected if reach expirationTime
            iapOfferSignal.Fire(new IAPOfferData(AnalyticsConst.IAPOfferType.OFFER_REJECTED, segmentedOfferStore.activeOfferBundle.ID, String.Empty));
            segmentedOfferStore.ResetActiveOffer();
            return false;
        }
    }

    bool IsOfferValid(OfferBundle offerBundle)
    {
        if (IsOfferReachMaxTransactionCap(offerBundle))
            return false;

        if (IsOfferDateValid(offerBundle))
            return true;

        return false;
    }

    /// <summary>
    /// Valid only strictly before the end date from IapOffer_GetEndDate; at exactly the end instant
    /// the offer counts as expired.
    /// </summary>
    bool IsOfferDateValid(OfferBundle offerBundle)
    {
        DateTime endDate = playerIapDataMutator.IapOffer_GetEndDate(offerBundle);
        var compareResult = DateTime.Compare(DateTime.UtcNow, endDate);
        return compareResult < 0;
    }

    /// <summary>
    /// A negative maxTransaction means no cap; otherwise purchases of this ID are counted. For
    /// example, with maxTransaction 2 and boughtOffers [A, B, A], offer A is capped. A cap of 0
    /// blocks only after one purchase, because of the Contains check.
    /// </summary>
    bool IsOfferReachMaxTransactionCap(OfferBundle offerBundle)
    {
        if (offerBundle.maxTransaction < 0)
            return false;

        if (!segmentedOfferStore.boughtOffers.Contains(offerBundle.ID))
            return false;

        return segmentedOfferStore.boughtOffers.FindAll((item) => item == offerBundle.ID).Count >= offerBundle.maxTransaction;
    }

    /// <summary>
    /// Only the remote-IAP switch and the eligibility checks apply; unlike HasActiveOffer, an
    /// expired online offer is not reset or reported.
    /// </summary>
    public bool HasOnlineOffer
    {
        get
        {
            if (!bookKeepingPlayerData.ShouldShowRemoteIAP)
                return false;

            if (segmentedOfferStore.onlineOfferBundle == null)
                return false;

            if (!IsOfferValid(segmentedOfferStore.onlineOfferBundle))
                return false;

            return true;
        }
    }

    public IEnumerable<string> RejectedOffers
    {
        get
        {
            return segmentedOfferStore.rejectedOffers;
        }
    }

    public IEnumerable<string> ShowedOffers
    {
        get
        {
            return segmentedOfferStore.showedOffers;
        }
    }

    public bool CanShowLocalOffer
    {
        get
        {
            // With the 1380-minute cooldown, an offer last shown 22 hours ago gives 1320 minutes,
            // which is not above the limit, so the result is false.
            var elapsedTime = DateTime.UtcNow - segmentedOfferStore.lastTimeShowOffer;
            return elapsedTime.TotalMinutes > SegmentedOfferStore.cooldownShowOtherLocalOfferInMinute;
        }
    }


    public int PlayerLives
    {
        get
        {
            return (int)playerStateData.life.Value;
        }
    }

    public int PlayerCoins
    {
        get
        {
            return (int)playerStateData.coin.Value;
        }
    }

    public int PlayerLevel
    {
        get
        {
            return (int)playerStateData.level.Value;
        }
    }

    public int PlayerArea
    {
        get
        {
            return (int)playerStateData.currentAreaProgress.Value;
        }
    }

    public bool HasInfiniteLives
    {
        get
        {
            // Any remaining unlimited-life time above zero counts as infinite lives.
            return playerStateData.unlimitedLifeRemainingTime.Value > 0;
        }
    }

    public int TotalIapCount
    {
        get
        {
            return playerIapData.totalIapTransactionCount;
        }
    }

    public float TotalIapTransaction
    {
        get
        {
            return playerIapData.sumIapTransaction;
        }
    }


    #region Booster
    /// <summary>
    /// The property names differ from the BoosterType values: magic wand reads SHOVEL, urn scepter
    /// reads STRIPE_AREA and double archer reads DOUBLE_FLYING.
    /// </summary>
    public bool IsMagicWandBoosterUnlocked
    {
        get
        {
            return playerBoosterDataMutator.IsBoosterUnlock(BoosterType.SHOVEL);
        }
    }

    public int MagicWandBoosterAmount
    {
        get
        {
            return playerBoosterDataMutator.GetBoosterAmount(BoosterType.SHOVEL);
        }
    }

    public bool IsRainbowBoosterUnlocked
    {
        get
        {
            return playerBoosterDataMutator.IsBoosterUnlock(BoosterType.RAINBOW);
        }
    }

    public int RainbowBoosterAmount
    {
        get
        {
            return playerBoosterDataMutator.GetBoosterAmount(BoosterType.RAINBOW);
        }
    }

    public bool IsUrnScepterBoosterUnlocked
    {
        get
        {
            return playerBoosterDataMutator.IsBoosterUnlock(BoosterType.STRIPE_AREA);
        }
    }

    public int UrnScepterBoosterAmount
    {
        get
        {
            return playerBoosterDataMutator.GetBoosterAmount(BoosterType.STRIPE_AREA);
        }
    }

    public bool IsDoubleArcherBoosterUnlocked
    {
        get
        {
            return playerBoosterDataMutator.IsBoosterUnlock(BoosterType.DOUBLE_FLYING);
        }
    }

    public int DoubleArcherBoosterAmount
    {
        get
        {
            return playerBoosterDataMutator.GetBoosterAmount(BoosterType.DOUBLE_FLYING);
        }
    }
    #endregion
}
