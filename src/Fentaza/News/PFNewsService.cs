/*
 * Requests the title's news from PlayFab and turns each TitleNewsItem into a NewsData with its id,
 * title, body and timestamp, in the order PlayFab returns them. On success the callback gets the
 * array. On error the message is logged and the callback gets null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

namespace Fentaza.News
{
    public class PFNewsService : INewsService
    {
        public void FetchGlobalNews(Action<NewsData[]> callback)
        {
            GetTitleNewsRequest request = new GetTitleNewsRequest();
            PlayFabClientAPI.GetTitleNews(request, result =>
            {
                List<NewsData> processedData = new List<NewsData>();

                foreach (TitleNewsItem news in result.News)
                {
                    NewsData data = new NewsData(news.NewsId, news.Title, news.Body, news.Timestamp);
                    processedData.Add(data);
                }

                Debug.Log("PFNewsService: " + processedData.Count + "  news fetched");
                if (callback != null)
                    callback(processedData.ToArray());
            }, err =>
            {
                Debug.LogError("PFNewsService: " + err.ErrorMessage);
                if (callback != null)
                    callback(null);
            }, null, null);
        }
    }
}
