/*
 * Holds the current daily-deal state for the rest of the game: the last fetch result, the seconds
 * left before it expires, and that time as display text. Initialize builds three reactive
 * properties and chains them. Storing a new result resets the countdown, and each countdown change
 * reformats the text. SetDailyDealDataFromJson is the entry point for fresh server data, while the
 * countdown itself is lowered from outside through the public property. The query properties
 * combine the stored result, the countdown and the player's level to decide whether a deal can be
 * shown or bought.
 */
using System;
using System.Linq;

using UniRx;
using UnityEngine;

using Zenject;

using Newtonsoft.Json;
using Fentaza.Dreamscapes;

public class BookKeepingDailyDealData : IInitializable, IDisposable
{
    [Inject] private PlayerStateData playerStateData;
    [Inject] private GameConfigGetter gameConfigGetter;
    /// <summary>
    /// Owns the two internal subscriptions made in Initialize and is released in Dispose.
    /// </summary>
    private CompositeDisposable disposables;

    public ReactiveProperty<DailyDealFetchResultData> dailyDealResultData;
    public FloatReactiveProperty dealRemainingTime;
    public StringReactiveProperty dealRemainingTimeString;

    public bool isUIShown = false;

    /// <summary>
    /// Must run before any other member is read, because the reactive properties are null until
    /// here.
    /// </summary>
    public void Initialize()
    {
        dealRemainingTime = new FloatReactiveProperty (0f);
        dealRemainingTimeString = new StringReactiveProperty (string.Empty);

        dailyDealResultData = new ReactiveProperty<DailyDealFetchResultData> ();

        disposables = new CompositeDisposable ();

        // ReactiveProperty emits its current value on subscribe, so the text is set right away
        // from 0 seconds; later, e.g. 3725 seconds becomes the TimeSpan 1:02:05 before
        // DateTimeUtility formats it.
        dealRemainingTime.Subscribe ((val) => {
            dealRemainingTimeString.Value = DateTimeUtility.ToTimeString (TimeSpan.FromSeconds((double) val));
        }).AddTo (disposables);

        // Also fires at once with null, which sets the countdown to 0; a new result object always
        // counts as a change, so every stored fetch restarts the countdown from its remainingTime.
        dailyDealResultData.Subscribe ((data) => {
            if (data != null)
            {
                dealRemainingTime.Value = data.remainingTime;
            }
            else
            {
                dealRemainingTime.Value = 0f;
            }
        }).AddTo (disposables);
    }

    public void Dispose()
    {
        disposables.Dispose ();
    }

    public bool IsDailyDealExist
    {
        get
        {
            // Checks the property itself as well, so this is false instead of throwing before
            // Initialize; IsDailyDealValid relies on that short circuit.
            return dailyDealResultData != null && dailyDealResultData.Value != null;
        }
    }

    public bool IsDailyDealExpired
    {
        get
        {
            // Zero counts as expired, so with no result loaded this is true.
            return dealRemainingTime.Value <= 0f;
        }
    }

    public bool IsDailyDealValid
    {
        get
        {
            return IsDailyDealExist && !IsDailyDealExpired;
        }
    }

    public bool IsLevelValidForDailyDeal
    {
        get 
        {
            // The player's level must be at least the configured unlock level; e.g. level 5
            // against a configured 5 qualifies.
            return playerStateData.level.Value >= gameConfigGetter.GameConfig_Misc_GetDailyDealLevel ().Value;
        }
    }

    public bool IsAllDealPurchased
    {
        get 
        {
            // With no result loaded nothing is checked and true is returned, as it also is for an
            // empty deal array.
            if (IsDailyDealExist)
            {
                int dealLength = dailyDealResultData.Value.dailyDealData.Length;

                for (int i = 0; i < dealLength; i++)
                {
                    if (!dailyDealResultData.Value.dailyDealData [i].isPurchased)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Sets the daily deal data from json. If empty. Do nothing
    /// </summary>
    /// <param name="jsonResult">Json result.</param>
    public void SetDailyDealDataFromJson(string jsonResult)
    {
        // Null or empty text leaves the current result and countdown unchanged.
        if (string.IsNullOrEmpty (jsonResult))
        {
            return;
        }
        // The whole result is replaced, not merged, so a purchase response refreshes every entry
        // at once.
        DailyDealFetchResultData dealFetchResultData = JsonConvert.DeserializeObject<DailyDealFetchResultData> (jsonResult);

        dailyDealResultData.Value = dealFetchResultData;
    }

    public DailyDealData GetDealData(string id)
    {
        DailyDealData dealData = null;

        if (IsDailyDealExist)
        {
            // Returns null when no result is loaded or no entry has the id; on duplicate ids the
            // first match wins.
            dealData = dailyDealResultData.Value.dailyDealData.FirstOrDefault (x => x.id.Equals (id));
        }

        return dealData;
    }
}
