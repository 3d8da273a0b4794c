/*
 * Wraps a Cotc gamer and asks the server to move a user's data to it. Init stores the gamer and
 * marks the wrapper ready. MigrateUserData then runs the batch named MigrateUserData with the
 * source id and reports through the optional success and error callbacks.
 */
using System;
using CotcSdk;
using UnityEngine;

public class CotcCloudDataMigration
{
    public CotcCloudDataMigration()
    {
        Initialized = false;
    }

    public Gamer gamer { get; private set; }
    public bool Initialized { get; private set; }

    public void Init(Gamer gamer)
    {
        this.gamer = gamer;
        this.Initialized = true;
    }
    
    public void MigrateUserData(string sourceUserId, Action<string> OnSuccess = null, Action<string> OnError = null)
    {
        // Both guards report through OnError and return before any request is sent.
        if (!Initialized)
        {
            OnError.SafeInvokeCallback("Player Not Logged In");
            return;
        }

        if (string.IsNullOrEmpty(sourceUserId))
        {
            OnError.SafeInvokeCallback("Source User Id Empty");
            return;
        }

        string methodName = "MigrateUserData";
        Bundle b = Bundle.CreateObject();
        b["sourceUserId"] = sourceUserId;

        gamer.Batches.Run(methodName, b)
            .Catch((exception) =>
            {
                // For an exception message "timeout" this gives "[timeout:MigrateUserData] -
                // Error", with two spaces because the literal starts with a space.
                var errorMessage =
                    $"[{exception.Message}:{methodName}] - {" Error"}";
                Debug.LogError(errorMessage);

                OnError.SafeInvokeCallback(errorMessage);
                return;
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

                return;
            });
    }
}
