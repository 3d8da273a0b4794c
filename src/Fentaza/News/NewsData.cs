/*
 * Holds one news item exactly as constructed; the private setters leave the constructor as the
 * only place that writes it.
 */
using System;

namespace Fentaza.News
{
    /// <summary>
    /// One news item of the title.
    /// </summary>
    public class NewsData
    {
        public string Id { get; private set; }
        public string Title { get; private set; }
        public string Body { get; private set; }
        public DateTime Timestamp { get; private set; }

        /// <summary>
        /// Stores each argument as given, with no checks for null or empty values.
        /// </summary>
        public NewsData(string id, string title, string body, DateTime timestamp)
        {
            Id = id;
            Title = title;
            Body = body;
            Timestamp = timestamp;
        }
    }
}
