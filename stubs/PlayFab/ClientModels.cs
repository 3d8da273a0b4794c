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

    /// <summary>
    /// Only PlayFabId is carried here; PlayFab's LoginResult also has NewlyCreated, SessionTicket
    /// and other fields, so callers of this stub cannot tell a new account from an existing one.
    /// </summary>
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

    /// <summary>
    /// Empty in this stub; PlayFab's GetTitleNewsRequest has an optional Count that limits how many
    /// news items come back.
    /// </summary>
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
        public string ItemId { get; set; }
        public string DisplayName { get; set; }
        public Dictionary<string, uint> VirtualCurrencyPrices { get; set; }
        public CatalogItemContainerInfo Container { get; set; }
        public CatalogItemConsumableInfo Consumable { get; set; }
    }

    public class CatalogItemContainerInfo
    {
        public List<string> ItemContents { get; set; }
        public Dictionary<string, uint> VirtualCurrencyContents { get; set; }
    }

    public class CatalogItemConsumableInfo
    {
        public uint? UsageCount { get; set; }
    }

    public class ItemInstance
    {
        public string ItemId { get; set; }
        public string ItemInstanceId { get; set; }
        public int? RemainingUses { get; set; }
    }

    /// <summary>
    /// This request has no CatalogVersion here, unlike PlayFab's, which takes one optionally to
    /// pick among catalogs.
    /// </summary>
    public class GetCatalogItemsRequest { }
    public class GetCatalogItemsResult { public List<CatalogItem> Catalog { get; set; } }
    public class GetUserInventoryRequest { }

    public class GetUserInventoryResult
    {
        public List<ItemInstance> Inventory { get; set; }
        public Dictionary<string, int> VirtualCurrency { get; set; }
    }

    public class PurchaseItemRequest
    {
        public string ItemId { get; set; }
        public int Price { get; set; }
        public string VirtualCurrency { get; set; }
        public string StoreId { get; set; }
    }

    public class PurchaseItemResult { public List<ItemInstance> Items { get; set; } }
    public class UnlockContainerItemRequest { public string ContainerItemId { get; set; } }

    public class UnlockContainerItemResult
    {
        public string UnlockedItemInstanceId { get; set; }
        public List<ItemInstance> GrantedItems { get; set; }
        public Dictionary<string, uint> VirtualCurrency { get; set; }
    }

    public class ValidateGooglePlayPurchaseRequest
    {
        public string CurrencyCode { get; set; }
        public uint? PurchasePrice { get; set; }
        public string ReceiptJson { get; set; }
        public string Signature { get; set; }
    }

    public class ValidateGooglePlayPurchaseResult { }

    public class ValidateIOSReceiptRequest
    {
        public string CurrencyCode { get; set; }
        public int PurchasePrice { get; set; }
        public string ReceiptData { get; set; }
    }

    public class ValidateIOSReceiptResult { }

    public class ConsumeItemRequest
    {
        public string ItemInstanceId { get; set; }
        public int ConsumeCount { get; set; }
    }

    public class ConsumeItemResult
    {
        public string ItemInstanceId { get; set; }
        public int RemainingUses { get; set; }
    }

    public class AddUserVirtualCurrencyRequest
    {
        public string VirtualCurrency { get; set; }
        public int Amount { get; set; }
    }

    public class SubtractUserVirtualCurrencyRequest
    {
        public string VirtualCurrency { get; set; }
        public int Amount { get; set; }
    }

    public class ModifyUserVirtualCurrencyResult
    {
        public string VirtualCurrency { get; set; }
        public int BalanceChange { get; set; }
        public int Balance { get; set; }
    }

    public class RedeemCouponRequest { public string CouponCode { get; set; } }
    public class RedeemCouponResult { public List<ItemInstance> GrantedItems { get; set; } }

    /// <summary>
    /// Empty in this stub; PlayFab's PaymentOption carries Currency, Price, ProviderName and
    /// StoreCredit.
    /// </summary>
    public class PaymentOption
    {
    }
}
