/*
 * PlayFab-backed news component that defers setup until a PlayFab client login exists. Init polls
 * on every frame. On the first frame that sees a login, it creates the PFNewsService and marks
 * itself initialized.
 */
using System;
using UnityEngine;
using PlayFab;
using UniRx;

namespace Fentaza.News
{
    public class PFNews : NewsBase
    {
        public override void Init()
        {
            Observable.EveryUpdate()
                .Where(deltaTime => PlayFabClientAPI.IsClientLoggedIn())
                .Take(1)
                .Subscribe(deltaTime => 
                {
                    this._newsService = new PFNewsService();
                    this.IsInitialized = true;
                });
        }

        public override void FetchGlobalNews(Action<NewsData[]> callback)
        {
            // A fetch made before login is noticed answers null at once instead of calling
            // PlayFab.
            if (this.IsInitialized == false)
            {
                Debug.LogWarning("PFNews: Must login to PlayFab before accessing news");

                if (callback != null)
                    callback(null);

                return;
            }

            this._newsService.FetchGlobalNews(callback);
        }
    }
}
