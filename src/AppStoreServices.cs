/*
 * Adapts the TTLeaderboard singleton's callback API into a small service for sign-in, sign-out,
 * sign-in status and achievement unlocks, exposing sign-in as an observable.
 */
using System;
using Fentaza.Leaderboard;
using UniRx;
using UnityEngine;

public class AppStoreServices
{
    public IObservable<bool> SignIn()
    {
        // Observable.Create runs this body once per subscription, so each subscriber starts its
        // own sign-in; the result is emitted once and the stream completes. Returning
        // Disposable.Empty means unsubscribing does not cancel a pending sign-in.
        IObservable<bool> obs = Observable.Create<bool>(obsEmitter =>
        {
            TTLeaderboard.Instance.SignIn(
                (result) =>
                {
                    obsEmitter.OnNext(result);
                    obsEmitter.OnCompleted();
                });

            return Disposable.Empty;
        });

        return obs;
    }

    public void SignOut()
    {
        TTLeaderboard.Instance.SignOut();
    }

    public bool IsSignedIn
    {
        get
        {
            return TTLeaderboard.Instance.IsSignedIn;
        }
    }

    public void TriggerAchievement(string achievementId)
    {
        TTLeaderboard.Instance.UnlockAchievement(achievementId,
                               (success) => Debug.LogFormat("Trigger {0}: {1}", achievementId, success ? "Success" : "Failed"));
    }
}
