/*
 * Contract for sending a named custom analytics event with a key-value payload.
 */
using System.Collections.Generic;

namespace Fentaza.Dreamscapes
{
    public interface IAnalyticsModule
    {
        void SendCustomEvent(string eventName, Dictionary<string, object> content);
    }
}
