/*
 * Holds offer state for the segmented offer system: the online and local bundles in memory, plus
 * the rejected, shown and bought ID lists and last-show time from PlayerIAPData. Setting
 * activeOfferBundle mirrors its ID into player data. ResetActiveOffer clears the active offer and
 * schedule end dates, then notifies subscribers.
 */
using System;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using Zenject;

public class SegmentedOfferStore
{
    /// <summary>
    /// 23 hours in minutes (1380), compared with the minutes since lastTimeShowOffer.
    /// </summary>
    public const double cooldownShowOtherLocalOfferInMinute = 23 * 60;

    public OfferBundle onlineOfferBundle;
    public List<OfferBundle> localOfferBundlesDB;

    [Inject]
    PlayerIAPData playerIapData;

    OfferBundle _activeOfferBundle;
    public OfferBundle shownOfferBundleInThisSession;

    public List<string> rejectedOffers
    {
        get
        {
            return playerIapData.rejectedOffers;
        }
    }

    public List<string> showedOffers
    {
        get
        {
            return playerIapData.showedOffers;
        }
    }

    public List<string> boughtOffers
    {
        get
        {
            return playerIapData.boughtOffers;
        }
    }

    public DateTime lastTimeShowOffer
    {
        get
        {
            return playerIapData.lastTimeShowOffer;
        }
        set
        {
            playerIapData.lastTimeShowOffer = value;
        }
    }

    public OfferBundle activeOfferBundle
    {
        get
        {
            return _activeOfferBundle;
        }
        set
        {
            _activeOfferBundle = value;
            // Null is saved as an empty string, which LoadSavedActiveOffer treats as no saved
            // offer.
            playerIapData.activeOfferBundleId = value == null ? string.Empty : _activeOfferBundle.ID;
        }
    }

    public event Action OnSegmentedOfferStoreReset_Evt;

    public void ResetActiveOffer()
    {
        activeOfferBundle = null;
        shownOfferBundleInThisSession = null;

        // Schedule end dates are cleared with the active offer.
        playerIapData.iapScheduleEndDate.Clear();

        OnSegmentedOfferStoreReset_Evt.SafeInvokeCallback();
    }
}
