/*
 * Calls named server-side batches through a logged-in CotcSdk Gamer to claim, to claim for a
 * chosen date, or to save daily-reward data, and reports the result's string form or an error text
 * through callbacks. Init must run with the gamer before any call; until then each method reports
 * "Player Not Logged In" and sends nothing. All three methods follow one pattern: build an
 * optional bundle, run the batch, log and forward failures from Catch, and forward a non-null
 * result from Done.
 */
using System;
using CotcSdk;
using UnityEngine;

public class CotcDailyReward
{
    /// <summary>
    /// Set only by Init, and nothing sets it back to false.
    /// </summary>
    public bool Initialized { get; private set; }
    private Gamer gamer;

    public CotcDailyReward()
    {
        Initialized = false;
    }

    public void Init(Gamer gamer)
    {
        this.gamer = gamer;
        this.Initialized = true;
    }

    public void ClaimDailyReward(Action<string> OnSuccess = null, Action<string> OnError = null)
    {
        if (!Initialized)
        {
            OnError.SafeInvokeCallback("Player Not Logged In");
            return;
        }

        var methodName = "ClaimDailyReward";

        gamer.Batches.Run(methodName)
            .Catch((exception) =>
            {
                // Produces text such as "[timeout:ClaimDailyReward] - Claim Daily Reward Error",
                // with the exception message first and the batch name second.
                string errorText = string.Format("[{0}:{1}] - {2}", exception.Message, methodName, "Claim Daily Reward Error");
                Debug.LogError(errorText);
                OnError.SafeInvokeCallback(errorText);
            })
            .Done((requestResult) =>
            {
                if (requestResult != null)
                {
                    // The result object becomes text here, and DailyRewardService parses this
                    // string as JSON.
                    OnSuccess.SafeInvokeCallback(requestResult.ToString());
                }
                else
                {
                    OnError.SafeInvokeCallback("RESULT IS NULL");
                }
            });
    }

    public void CustomClaimDailyReward(DateTime claimDate, Action<string> OnSuccess = null, Action<string> OnError = null)
    {
        if (!Initialized)
        {
            OnError.SafeInvokeCallback("Player Not Logged In");
            return;
        }

        var methodName = "CustomClaimDailyReward";
        var bundle = CotcSdk.Bundle.CreateObject();
        // ToLongDateString formats with the current culture and drops the time of day, so the
        // server receives only a date string.
        bundle["claimDate"] = claimDate.ToLongDateString();

        gamer.Batches.Run(methodName, bundle)
            .Catch((exception) =>
            {
                string errorText = string.Format("[{0}:{1}] - {2}", exception.Message, methodName, "Claim Daily Reward Error");
                Debug.LogError(errorText);
                OnError.SafeInvokeCallback(errorText);
            })
            .Done((requestResult) =>
            {
                if (requestResult != null)
                {
                    OnSuccess.SafeInvokeCallback(requestResult.ToString());
                }
                else
                {
                    OnError.SafeInvokeCallback("RESULT IS NULL");
                }
            });
    }

    public void SaveDailyRewardData(string jsonContent, Action<string> OnSuccess = null, Action<string> OnError = null)
    {
        if (!Initialized)
        {
            OnError.SafeInvokeCallback("Player Not Logged In");
            return;
        }

        // Rejects empty content before any request, so the batch is never run with a blank
        // payload.
        if (string.IsNullOrEmpty(jsonContent))
        {
            OnError.SafeInvokeCallback("JSON Content Empty");
            return;
        }

        var bundle = CotcSdk.Bundle.CreateObject();
        bundle["dailyRewardData"] = jsonContent;

        var methodName = "SaveDailyReward";

        gamer.Batches.Run(methodName, bundle)
            .Catch((exception) =>
            {
                string errorText = string.Format("[{0}:{1}] - {2}", exception.Message, methodName, "Claim Daily Reward Error");
                Debug.LogError(errorText);
                OnError.SafeInvokeCallback(errorText);
            })
            .Done((requestResult) =>
            {
                if (requestResult != null)
                {
                    OnSuccess.SafeInvokeCallback(requestResult.ToString());
                }
                else
                {
                    OnError.SafeInvokeCallback("RESULT IS NULL");
                }
            });
    }
}
