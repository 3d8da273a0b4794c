/*
 * Delays creating the PlayFab analytics service until the PlayFab client is logged in. Init polls
 * each frame, and on the first logged-in frame it builds the service and sets IsInitialized.
 */
using PlayFab;
using PlayFab.ClientModels;
using UniRx;
using UnityEngine;

namespace Fentaza.Analytics
{
    public class PFAnalytics : AnalyticsBase
    {
        public PFAnalytics ()
        {
        }

        public override void Init()
        {
            Observable.EveryUpdate()
                .Where((deltaTime) => {
                    return PlayFabClientAPI.IsClientLoggedIn();
                })
                .Take(1)
                .Subscribe((deltaTime) => {
                    _analyticsService = new PFAnalyticsService();
                    IsInitialized = true;
                });
        }
    }
}
