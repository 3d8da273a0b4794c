/*
 * Wraps three named server batches of the CotcSdk gamer session: fetching the daily deal, fetching
 * a custom daily deal, and purchasing one deal by id. Init must be given a Gamer first. Until then
 * each call reports "Player Not Logged In" through OnError and sends nothing. Each call delivers
 * the result as a string to OnSuccess or an error text to OnError, and does not parse the payload
 * itself.
 */
using System;
using CotcSdk;

public class CotcDailyDeal
{
    /// <summary>
    /// Session used for every batch call, replaced on each Init.
    /// </summary>
    private Gamer gamer = null;

    public bool Initialized { get; private set; }

    public CotcDailyDeal ()
    {
        Initialized = false;
    }

    public void Init(Gamer gamer)
    {
        this.gamer = gamer;

        Initialized = true;
    }

    /// <summary>
    /// On an exception the error text takes the form "[message:GetDailyDeal] -  Error" and is also
    /// logged; a null result is reported as "RESULT IS NULL".
    /// </summary>
    public void GetDailyDeal(Action<string> OnSuccess = null, Action<string> OnError = null)
    {
        if (!this.Initialized)
        {
            OnError.SafeInvokeCallback ("Player Not Logged In");
            return;
        }

        string methodName = "GetDailyDeal";

        gamer.Batches.Run (methodName)
            .Catch (exception => {
                string responseAsString = string.Format ("[{0}:{1}] - {2}", exception.Message, methodName, " Error");
                UnityEngine.Debug.LogError (responseAsString);
                OnError.SafeInvokeCallback (responseAsString);
            })
            .Done (requestResult => {
                if (requestResult != null)
                {
                    // Hands back the result's string form, which callers deserialize as JSON.
                    OnSuccess.SafeInvokeCallback (requestResult.ToString ());
                }
                else
                {
                    OnError.SafeInvokeCallback ("RESULT IS NULL");
                }
            });
    }

    /// <summary>
    /// Same flow as GetDailyDeal, run against the GetCustomDailyDeal batch.
    /// </summary>
    public void GetCustomDailyDeal (Action<string> OnSuccess = null, Action<string> OnError = null)
    {
        if (!this.Initialized)
        {
            OnError.SafeInvokeCallback ("Player Not Logged In");
            return;
        }

        string methodName = "GetCustomDailyDeal";

        gamer.Batches.Run (methodName)
            .Catch (exception => {
                string responseAsString = string.Format ("[{0}:{1}] - {2}", exception.Message, methodName, " Error");
                UnityEngine.Debug.LogError (responseAsString);
                OnError.SafeInvokeCallback (responseAsString);
            })
            .Done (requestResult => {
                if (requestResult != null)
                {
                    OnSuccess.SafeInvokeCallback (requestResult.ToString ());
                }
                else
                {
                    OnError.SafeInvokeCallback ("RESULT IS NULL");
                }
            });
    }

    public void PurchaseDailyDeal(string dealId, Action<string> OnSuccess = null, Action<string> OnError = null)
    {
        if (!this.Initialized)
        {
            OnError.SafeInvokeCallback ("Player Not Logged In");
            return;
        }

        string methodName = "PurchaseDailyDeal";

        // The deal id travels as the "dealId" field of the batch input.
        Bundle bundle = Bundle.CreateObject ();
        bundle ["dealId"] = dealId;

        gamer.Batches.Run (methodName, bundle)
            .Catch (exception => {
                string responseAsString = string.Format ("[{0}:{1}] - {2}", exception.Message, methodName, " Error");
                UnityEngine.Debug.LogError (responseAsString);
                OnError.SafeInvokeCallback (responseAsString);
            })
            .Done (requestResult => {
                if (requestResult != null)
                {
                    OnSuccess.SafeInvokeCallback (requestResult.ToString ());
                }
                else
                {
                    OnError.SafeInvokeCallback ("RESULT IS NULL");
                }
            });
    }
}
