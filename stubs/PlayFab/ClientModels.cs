// Stand-in for PlayFab.ClientModels: the request and result classes the game uses.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithAndroidDeviceIDRequest
    {
        public string AndroidDeviceId { get; set; }
        public string AndroidDevice { get; set; }
        public string OS { get; set; }
        public bool? CreateAccount { get; set; }
    }

    public class LoginResult
    {
        public string PlayFabId { get; set; }
    }

    public class UnlinkAndroidDeviceIDRequest
    {
        public string AndroidDeviceId { get; set; }
    }

    public class UnlinkAndroidDeviceIDResult
    {
    }

    public class GetTitleNewsRequest
    {
    }

    public class GetTitleNewsResult
    {
        public List<TitleNewsItem> News { get; set; }
    }

    public class TitleNewsItem
    {
        public string NewsId { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public class GetTimeRequest
    {
    }

    public class GetTimeResult
    {
        public DateTime Time { get; set; }
    }

    public class WriteClientPlayerEventRequest
    {
        public string EventName { get; set; }
        public Dictionary<string, object> Body { get; set; }
    }

    public class WriteEventResponse
    {
        public string EventId { get; set; }
    }

    public class CatalogItem
    {
    }

    public class ItemInstance
    {
    }

    public class PaymentOption
    {
    }
}
