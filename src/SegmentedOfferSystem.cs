/*
 * Chooses which offer bundle to present and records what the player does with it. InitSystem loads
 * the local offer database and sorts it by priority, Zenject's Initialize subscribes to the IAP
 * offer signal, and the first GetActiveOffer call restores the saved active offer. Selection
 * prefers a still-valid active offer, then the online offer, then the first local offer whose
 * conditions all pass, as long as the show cooldown has elapsed. Signals append the active offer's
 * ID to the store's lists; a purchase also clears listed rejections and the active offer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.GlobalSignal;
using UniRx;
using UnityEngine;
using Zenject;

public class SegmentedOfferSystem : IInitializable, IDisposable
{
    [Inject]
    SegmentedOfferStore store;
    [Inject]
    PlayerIAPData playerIapData;
    [Inject]
    ISegmentedOfferDataAdapter dataAdapter;
    [Inject]
    ConditionEvaluator conditionEvaluator;
    [Inject]
    IAPOfferSignal iapOfferSignal;

    bool isInitialized = false;
    public IObservable<Unit> InitSystem()
    {
        LoadOfferBundles();
        return Observable.ReturnUnit();
    }

    public void Initialize()
    {
        SubscribeToEvents();
    }

    public void Dispose()
    {
        UnsubscribeFromEvents();
    }

    /// <summary>
    /// Picking an online or local offer makes it active, which also saves its ID for a later
    /// session. The local DB is sorted by ascending priority, so the lowest passing priority value
    /// wins.
    /// </summary>
    public OfferBundle GetActiveOffer()
    {
        // Lazy restore that may search the local DB, so InitSystem must have run before the first
        // call.
        if (false == isInitialized)
            InternalInit();

        if (dataAdapter.HasActiveOffer)
        {
            return store.activeOfferBundle;
        }

        if (dataAdapter.HasOnlineOffer)
        {
            store.activeOfferBundle = store.onlineOfferBundle;
            return store.activeOfferBundle;
        }

        if (dataAdapter.CanShowLocalOffer == false)
            return null;

        foreach (var offer in store.localOfferBundlesDB)
        {
            if (CheckLocalOfferConditions(offer))
            {
                store.activeOfferBundle = offer;
                return offer;
            }
        }
        return null;
    }

    public void AddOnlineOffers(Announcement announcement)
    {
        store.onlineOfferBundle = OfferBundle.CreateOnlineOffer(announcement);
    }

    public List<OfferBundle> DeserializeLocalOfferFromJson(string json)
    {
        List<OfferBundle> localOffers = new List<OfferBundle>();
        JToken offersJToken = JToken.Parse(json);
        // Expects a top-level JSON array; each element becomes one local offer, in order.
        for (int i = 0; i < offersJToken.Count(); i++)
        {
            localOffers.Add(OfferBundle.CreateLocalOffer(offersJToken[i]));
        }

        return localOffers;
    }

    void SubscribeToEvents()
    {
        iapOfferSignal.Listen(HandleIapOfferEvent);
    }

    void UnsubscribeFromEvents()
    {
        iapOfferSignal.Unlisten(HandleIapOfferEvent);
    }

    /// <summary>
    /// Every case reads store.activeOfferBundle, so a signal applies to whichever offer is active
    /// when it fires; other offer types are ignored.
    /// </summary>
    void HandleIapOfferEvent(IAPOfferData iapOfferData)
    {
        switch (iapOfferData.iapOfferType)
        {
            case AnalyticsConst.IAPOfferType.OFFER_VIEW:
                OnOfferShown(store.activeOfferBundle.ID);
                break;
            case AnalyticsConst.IAPOfferType.OFFER_TAKEN:
                OnOfferBought(store.activeOfferBundle.ID);
                break;
            case AnalyticsConst.IAPOfferType.OFFER_REJECTED:
                OnOfferRejected(store.activeOfferBundle.ID);
                break;
        }
    }

    void OnOfferShown(string showedOfferId)
    {
        // Duplicates are kept, so each view adds another entry.
        store.showedOffers.Add(showedOfferId);
    }

    /// <summary>
    /// The bought offer is looked up in ResetRejectedOffers before ResetActiveOffer runs, while it
    /// can still match as the active offer.
    /// </summary>
    void OnOfferBought(string boughtOfferId)
    {
        store.boughtOffers.Add(boughtOfferId);
        ResetRejectedOffers(boughtOfferId);
        store.ResetActiveOffer();
    }

    void OnOfferRejected(string rejectedOfferId)
    {
        store.rejectedOffers.Add(rejectedOfferId);
    }

    void InternalInit()
    {
        //Used to load the active bundle last init
        LoadSavedActiveOffer();

        isInitialized = true;
    }

    void LoadOfferBundles()
    {
        TextAsset offerBundles = Resources.Load<TextAsset>("Global Settings/segmentedOfferDB");
        List<OfferBundle> retrievedLocalOffers = DeserializeLocalOfferFromJson(offerBundles.text);
        // Ascending priority, so GetActiveOffer tries lower values first; OrderBy is stable, so
        // ties keep file order.
        store.localOfferBundlesDB = retrievedLocalOffers.OrderBy(e => e.priority).ToList();
    }

    void LoadSavedActiveOffer()
    {
        if (playerIapData.activeOfferBundleId == String.Empty)
            return;

        // If the saved ID matches no bundle, this assigns null, which also clears the saved ID.
        store.activeOfferBundle = GetOfferBundleFromDatabase(playerIapData.activeOfferBundleId);
    }

    /// <summary>
    /// Every condition's Evaluate runs even after one fails, because it is called before the AND.
    /// An offer with no conditions passes.
    /// </summary>
    bool CheckLocalOfferConditions(OfferBundle offer)
    {
        var offerScheduleIsValid = true;
        for (int i = 0; i < offer.conditions.Count; i++)
        {
            var condition = offer.conditions[i];
            var conditionEvaluated = conditionEvaluator.Evaluate(condition, offer);

            offerScheduleIsValid = offerScheduleIsValid && conditionEvaluated;
        }

        return offerScheduleIsValid;
    }

    /// <summary>
    /// Removes every occurrence of each listed ID; buying an offer whose resetRejectedOffers is [X]
    /// turns rejected [X, Y, X] into [Y].
    /// </summary>
    void ResetRejectedOffers(string boughtOfferId)
    {
        var selectedOffer = GetOfferBundleFromDatabase(boughtOfferId);
        if (selectedOffer == null)
            return;

        for (int i = 0; i < selectedOffer.resetRejectedOffers.Count; i++)
        {
            store.rejectedOffers.RemoveAll(item => item == selectedOffer.resetRejectedOffers[i]);
        }
    }

    /// <summary>
    /// Checks the active offer, then the online offer, then the local DB, and returns null when
    /// none match.
    /// </summary>
    OfferBundle GetOfferBundleFromDatabase(string offerId)
    {
        OfferBundle selectedOffer = null;
        if (store.activeOfferBundle != null && store.activeOfferBundle.ID == offerId)
        {
            selectedOffer = store.activeOfferBundle;
        }
        else if (store.onlineOfferBundle != null && store.onlineOfferBundle.ID == offerId)
        {
            selectedOffer = store.onlineOfferBundle;
        }
        else
        {
            selectedOffer = store.localOfferBundlesDB.Find((item) => item.ID == offerId);
        }

        return selectedOffer;
    }
}
