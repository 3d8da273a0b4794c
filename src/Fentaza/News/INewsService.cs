using System;

namespace Fentaza.News
{
    /// <summary>
    /// Fetches the title news; the callback gets null when the fetch fails.
    /// </summary>
    public interface INewsService
    {
        void FetchGlobalNews(Action<NewsData[]> callback);
    }
}
