/*
 * Abstract MonoBehaviour contract for a news backend: Init prepares it, then FetchGlobalNews
 * returns items through a callback.
 */
using System;
using UnityEngine;

namespace Fentaza.News
{
    public abstract class NewsBase : MonoBehaviour
    {
        public bool IsInitialized { get; protected set; }

        protected INewsService _newsService;

        public abstract void Init();
        public abstract void FetchGlobalNews(Action<NewsData[]> callback);
    }
}
