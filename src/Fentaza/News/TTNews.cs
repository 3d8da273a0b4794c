/*
 * Singleton news façade. In Awake it instantiates newsPrefab, keeps that object across scene
 * loads, takes its NewsBase and starts its Init. FetchGlobalNews logs the request and forwards it.
 */
using System;
using UnityEngine;

namespace Fentaza.News
{
    public class TTNews : Singleton<TTNews>
    {
        public GameObject newsPrefab;

        private NewsBase _newsService;

        protected TTNews()
        {
        }

        private void Awake()
        {
            Debug.Log("TTNews: Instantiating news");
            GameObject service = Instantiate(newsPrefab) as GameObject;
            DontDestroyOnLoad(service);
            this._newsService = service.GetComponent<NewsBase>();
            // With PFNews, Init only starts waiting for login, so a fetch made right after Awake
            // can still come back null.
            this._newsService.Init();
        }

        public void FetchGlobalNews(Action<NewsData[]> callback)
        {
            Debug.Log("TTNews: Fetching global news..");
            this._newsService.FetchGlobalNews(callback);
        }
    }
}
