using System.Collections.Generic;
using Fentaza.Analytics;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Sends the game's analytics events through the TT SDK's analytics.
    /// </summary>
    public class TTAnalyticsModule : IAnalyticsModule
    {
        public void SendCustomEvent(string eventName, Dictionary<string, object> content)
        {
            TTAnalytics.Instance.SendCustomEvent(eventName, content);
        }
    }
}
