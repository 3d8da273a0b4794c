// Stand-in for the PlayFab client SDK (PlayFab, PlayFab.ClientModels): device logins, title news, player events and the economy
// ("catalog", "coupons", "initialCurrencies", each player's inventory and currencies) kept in persistentDataPath/playfab-standin.json, answered next frame.
// A store receipt validates only for a paid purchase (StandIn.Store.Paid), and only once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.StandIn;

namespace PlayFab
{
    public enum PlayFabErrorCode { AccountNotFound = 1001, NotAuthenticated = 1074, ItemNotFound, WrongPrice, InsufficientFunds, InvalidReceipt, ReceiptAlreadyUsed, NoRemainingUses, CouponCodeNotFound }

    /// <summary>
    /// Holds only the code and the message; the SDK's PlayFabError also has HttpCode, ErrorDetails
    /// and GenerateErrorReport.
    /// </summary>
    public class PlayFabError
    {
        public PlayFabErrorCode Error { get; internal set; }
        public string ErrorMessage { get; internal set; }
    }

    public static class PlayFabClientAPI
    {
        static string s_PlayFabId;

        static PlayFabClientAPI() { Engine.Resetting += () => s_PlayFabId = null; }

        public static bool IsClientLoggedIn() => s_PlayFabId != null;

        /// <summary>Answers next frame: the result from the stored data, or the error the work throws.</summary>
        static void Answer<T>(Func<JObject, T> work, Action<T> resultCallback, Action<PlayFabError> errorCallback, bool needsLogin = true)
        {
            // The data file is written back only after the work returns, so a call that throws
            // PlayFabException leaves the stored data unchanged.
            ServiceLoop.Post(() =>
            {
                T result;
                var path = Path.Combine(Application.persistentDataPath, "playfab-standin.json");
                try
                {
                    if (needsLogin && !IsClientLoggedIn()) throw new PlayFabException(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
                    var data = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject { ["devices"] = new JObject(), ["titleNews"] = new JArray() };
                    result = work(data);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllText(path, data.ToString());
                }
                catch (PlayFabException ex)
                {
                    errorCallback?.Invoke(new PlayFabError { Error = ex.Code, ErrorMessage = ex.Message });
                    return;
                }
                resultCallback?.Invoke(result);
            });
        }

        sealed class PlayFabException : Exception
        {
            public PlayFabException(PlayFabErrorCode code, string message) : base(message) { Code = code; }
            public PlayFabErrorCode Code { get; }
        }

        /// <summary>
        /// Every call in this stub ignores customData and extraHeaders; the SDK sends the headers
        /// with the request and puts customData on the result. AndroidDevice and OS are ignored
        /// too.
        /// </summary>
        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data =>
            {
                var devices = (JObject)data["devices"];
                var id = (string)devices[request.AndroidDeviceId ?? ""];
                bool created = id == null;
                if (created && request.CreateAccount != true) throw new PlayFabException(PlayFabErrorCode.AccountNotFound, "User not found");
                if (created) devices[request.AndroidDeviceId ?? ""] = id = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
                s_PlayFabId = id;
                return new LoginResult { PlayFabId = id };
            }, resultCallback, errorCallback, needsLogin: false);

        public static void UnlinkAndroidDeviceID(UnlinkAndroidDeviceIDRequest request, Action<UnlinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data =>
            {
                ((JObject)data["devices"]).Remove(request.AndroidDeviceId ?? "");
                return new UnlinkAndroidDeviceIDResult();
            }, resultCallback, errorCallback);

        /// <summary>The title's news, newest first, as stored under "titleNews" in the data file.</summary>
        public static void GetTitleNews(GetTitleNewsRequest request, Action<GetTitleNewsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data => new GetTitleNewsResult { News = data["titleNews"].ToObject<List<TitleNewsItem>>() }, resultCallback, errorCallback);

        /// <summary>The server's clock (UTC); answered without a login.</summary>
        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data => new GetTimeResult { Time = DateTime.UtcNow }, resultCallback, errorCallback, needsLogin: false);

        /// <summary>
        /// Only logs the event name and body to the Unity console and returns a random id; unlike
        /// the SDK, which posts the event to PlayFab, nothing is sent.
        /// </summary>
        public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data =>
            {
                Debug.Log("[Analytics] PlayFab " + request.EventName + " " + JsonConvert.SerializeObject(request.Body));
                return new WriteEventResponse { EventId = Guid.NewGuid().ToString("N") };
            }, resultCallback, errorCallback);

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data => new GetCatalogItemsResult { Catalog = Catalog(data) }, resultCallback, errorCallback);

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data =>
            {
                JObject player = Player(data);
                return new GetUserInventoryResult { Inventory = player["inventory"].ToObject<List<ItemInstance>>(), VirtualCurrency = player["currencies"].ToObject<Dictionary<string, int>>() };
            }, resultCallback, errorCallback);

        /// <summary>Pays the catalog price in the virtual currency and grants the item.</summary>
        public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data =>
            {
                // StoreId is ignored here, so the price is always matched against the catalog's
                // VirtualCurrencyPrices; the SDK uses the store's price when a StoreId is given.
                CatalogItem item = Find(data, request.ItemId);
                if (item.VirtualCurrencyPrices == null || !item.VirtualCurrencyPrices.TryGetValue(request.VirtualCurrency ?? "", out uint price) || price != request.Price)
                    throw new PlayFabException(PlayFabErrorCode.WrongPrice, "The price does not match the catalog");
                JObject player = Player(data);
                if (Balance(player, request.VirtualCurrency) < price) throw new PlayFabException(PlayFabErrorCode.InsufficientFunds, "Insufficient funds");
                player["currencies"][request.VirtualCurrency] = Balance(player, request.VirtualCurrency) - (int)price;
                return new PurchaseItemResult { Items = new List<ItemInstance> { Grant(data, player, item.ItemId) } };
            }, resultCallback, errorCallback);

        /// <summary>Opens an owned container (removing it from the inventory): grants its items and adds its currencies.</summary>
        public static void UnlockContainerItem(UnlockContainerItemRequest request, Action<UnlockContainerItemResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data =>
            {
                CatalogItem item = Find(data, request.ContainerItemId);
                JObject player = Player(data);
                JToken owned = player["inventory"].FirstOrDefault(i => (string)i["ItemId"] == item.ItemId);
                if (item.Container == null || owned == null) throw new PlayFabException(PlayFabErrorCode.ItemNotFound, "No such container in the inventory");
                owned.Remove();
                var currencies = item.Container.VirtualCurrencyContents ?? new Dictionary<string, uint>();
                foreach (var c in currencies) player["currencies"][c.Key] = Balance(player, c.Key) + (int)c.Value;
                return new UnlockContainerItemResult
                {
                    UnlockedItemInstanceId = (string)owned["ItemInstanceId"],
                    GrantedItems = (item.Container.ItemContents ?? new List<string>()).Select(id => Grant(data, player, id)).ToList(),
                    VirtualCurrency = currencies,
                };
            }, resultCallback, errorCallback);

        /// <summary>Grants the receipt's product ("productId" in the purchase JSON).</summary>
        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data =>
            {
                // CurrencyCode and PurchasePrice are ignored, and the receipt is never checked
                // with Google Play; it only has to be non-empty, unused and made while Store.Paid
                // is set.
                UseReceipt(data, request.ReceiptJson);
                string productId = null;
                // A receipt that is not JSON, or that has no "productId", leaves the id null;
                // Grant then throws ItemNotFound, and because nothing is saved the receipt stays
                // unused.
                try { productId = (string)JObject.Parse(request.ReceiptJson)["productId"]; } catch (JsonException) { }
                Grant(data, Player(data), productId);
                return new ValidateGooglePlayPurchaseResult();
            }, resultCallback, errorCallback);

        public static void ValidateIOSReceipt(ValidateIOSReceiptRequest request, Action<ValidateIOSReceiptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data =>
            {
                // Only records the receipt. The SDK grants the purchased items; this stub grants
                // nothing and ignores CurrencyCode and PurchasePrice.
                UseReceipt(data, request.ReceiptData);
                return new ValidateIOSReceiptResult();
            }, resultCallback, errorCallback);

        public static void ConsumeItem(ConsumeItemRequest request, Action<ConsumeItemResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data =>
            {
                JToken owned = Player(data)["inventory"].FirstOrDefault(i => (string)i["ItemInstanceId"] == request.ItemInstanceId);
                if (owned == null) throw new PlayFabException(PlayFabErrorCode.ItemNotFound, "No such item in the inventory");
                // A missing RemainingUses counts as 0. For example, 3 uses minus a ConsumeCount of
                // 2 leaves 1. A result of exactly 0 removes the item, and a negative result throws
                // NoRemainingUses.
                int left = ((int?)owned["RemainingUses"] ?? 0) - request.ConsumeCount;
                if (left < 0) throw new PlayFabException(PlayFabErrorCode.NoRemainingUses, "Not enough uses left");
                if (left == 0) owned.Remove();
                else owned["RemainingUses"] = left;
                return new ConsumeItemResult { ItemInstanceId = request.ItemInstanceId, RemainingUses = left };
            }, resultCallback, errorCallback);

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data => ModifyCurrency(data, request.VirtualCurrency, request.Amount), resultCallback, errorCallback);

        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data => ModifyCurrency(data, request.VirtualCurrency, -request.Amount), resultCallback, errorCallback);

        /// <summary>A coupon ("coupons": code -> catalog item id) grants its item once.</summary>
        public static void RedeemCoupon(RedeemCouponRequest request, Action<RedeemCouponResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) =>
            Answer(data =>
            {
                var coupons = (JObject)(data["coupons"] ?? (data["coupons"] = new JObject()));
                string itemId = (string)coupons[request.CouponCode ?? ""];
                if (itemId == null) throw new PlayFabException(PlayFabErrorCode.CouponCodeNotFound, "Coupon code not found");
                coupons.Remove(request.CouponCode);
                return new RedeemCouponResult { GrantedItems = new List<ItemInstance> { Grant(data, Player(data), itemId) } };
            }, resultCallback, errorCallback);

        static List<CatalogItem> Catalog(JObject data) => (data["catalog"] ?? new JArray()).ToObject<List<CatalogItem>>();

        static CatalogItem Find(JObject data, string itemId) =>
            Catalog(data).FirstOrDefault(i => i.ItemId == itemId) ?? throw new PlayFabException(PlayFabErrorCode.ItemNotFound, "Item not found in the catalog: " + itemId);

        /// <summary>The logged-in player's inventory and currencies; a new player starts with the title's "initialCurrencies".</summary>
        static JObject Player(JObject data)
        {
            var players = (JObject)(data["players"] ?? (data["players"] = new JObject()));
            return (JObject)(players[s_PlayFabId] ?? (players[s_PlayFabId] = new JObject
                { ["inventory"] = new JArray(), ["currencies"] = data["initialCurrencies"]?.DeepClone() ?? new JObject() }));
        }

        static int Balance(JObject player, string currency) => (int?)player["currencies"][currency ?? ""] ?? 0;

        static ItemInstance Grant(JObject data, JObject player, string itemId)
        {
            CatalogItem item = Find(data, itemId);
            var instance = new ItemInstance { ItemId = item.ItemId, ItemInstanceId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(), RemainingUses = (int?)item.Consumable?.UsageCount };
            ((JArray)player["inventory"]).Add(JObject.FromObject(instance));
            return instance;
        }

        static ModifyUserVirtualCurrencyResult ModifyCurrency(JObject data, string currency, int change)
        {
            JObject player = Player(data);
            int balance = Balance(player, currency) + change;
            player["currencies"][currency ?? ""] = balance;
            return new ModifyUserVirtualCurrencyResult { VirtualCurrency = currency, BalanceChange = change, Balance = balance };
        }

        /// <summary>The store answers unpaid unless StandIn.Store.Paid: a receipt is valid only for a paid purchase, and once.</summary>
        static void UseReceipt(JObject data, string receipt)
        {
            if (!Store.Paid || string.IsNullOrEmpty(receipt)) throw new PlayFabException(PlayFabErrorCode.InvalidReceipt, "The receipt is not for a paid purchase");
            var used = (JArray)(data["receipts"] ?? (data["receipts"] = new JArray()));
            if (used.Any(r => (string)r == receipt)) throw new PlayFabException(PlayFabErrorCode.ReceiptAlreadyUsed, "The receipt was already used");
            used.Add(receipt);
        }
    }
}

namespace PlayFab.Json
{
    /// <summary>Namespace placeholder: the game imports PlayFab.Json but calls nothing in it.</summary>
    public static class PlayFabSimpleJson
    {
    }
}
