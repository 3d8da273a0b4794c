using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UniRx;

namespace Fentaza.Economy {
    /// <summary>
    /// The PlayFab economy calls as observables: each emits the server's answer once and completes,
    /// or fails with a PFError carrying the PlayFab error.
    /// </summary>
    public class PFEconomyService
    {
        public IObservable<CatalogItem[]> GetCatalogItems() {
            return Call<GetCatalogItemsResult, CatalogItem[]>(
                (ok, err) => PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest(), ok, err),
                result => result.Catalog.ToArray());
        }

        public IObservable<PFInventory> GetPlayerInventory() {
            return Call<GetUserInventoryResult, PFInventory>(
                (ok, err) => PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), ok, err),
                result => new PFInventory(result.Inventory, result.VirtualCurrency));
        }

        /// <summary>
        /// Buys a catalog item for virtual currency; the price must be the catalog's price.
        /// </summary>
        public IObservable<List<ItemInstance>> PurchaseItem(string itemId, int price, string virtualCurrency, string storeId) {
            var request = new PurchaseItemRequest { ItemId = itemId, Price = price, VirtualCurrency = virtualCurrency, StoreId = storeId };
            return Call<PurchaseItemResult, List<ItemInstance>>(
                (ok, err) => PlayFabClientAPI.PurchaseItem(request, ok, err),
                result => result.Items);
        }

        /// <summary>
        /// Opens an owned container: its items and currencies are granted and returned.
        /// </summary>
        public IObservable<PFInventory> UnlockContainer(string containerId) {
            var request = new UnlockContainerItemRequest { ContainerItemId = containerId };
            return Call<UnlockContainerItemResult, PFInventory>(
                (ok, err) => PlayFabClientAPI.UnlockContainerItem(request, ok, err),
                result => new PFInventory(result.GrantedItems, result.VirtualCurrency.ToDictionary(c => c.Key, c => (int)c.Value)));
        }

        /// <summary>
        /// Checks a Google Play purchase (price in cents); the purchased item is granted on success.
        /// </summary>
        public IObservable<Unit> ValidateGooglePlayIAP(string currencyCode, int purchasePrice, string receiptJson, string signature) {
            var request = new ValidateGooglePlayPurchaseRequest { CurrencyCode = currencyCode, PurchasePrice = (uint)purchasePrice, ReceiptJson = receiptJson, Signature = signature };
            return Call<ValidateGooglePlayPurchaseResult, Unit>(
                (ok, err) => PlayFabClientAPI.ValidateGooglePlayPurchase(request, ok, err),
                result => Unit.Default);
        }

        public IObservable<Unit> ValidateIOSIAP(string currencyCode, int purchasePrice, string receiptData) {
            var request = new ValidateIOSReceiptRequest { CurrencyCode = currencyCode, PurchasePrice = purchasePrice, ReceiptData = receiptData };
            return Call<ValidateIOSReceiptResult, Unit>(
                (ok, err) => PlayFabClientAPI.ValidateIOSReceipt(request, ok, err),
                result => Unit.Default);
        }

        /// <summary>
        /// Uses up quantity uses of an item instance; emits the uses left.
        /// </summary>
        public IObservable<int> ConsumeItem(string itemInstanceId, int quantity) {
            var request = new ConsumeItemRequest { ItemInstanceId = itemInstanceId, ConsumeCount = quantity };
            return Call<ConsumeItemResult, int>(
                (ok, err) => PlayFabClientAPI.ConsumeItem(request, ok, err),
                result => result.RemainingUses);
        }

        /// <summary>
        /// Adds a positive modifier to the currency and subtracts a negative one; emits the new balance.
        /// </summary>
        public IObservable<int> ModifyCurrency(string currency, int modifier) {
            if (modifier >= 0) {
                var add = new AddUserVirtualCurrencyRequest { VirtualCurrency = currency, Amount = modifier };
                return Call<ModifyUserVirtualCurrencyResult, int>(
                    (ok, err) => PlayFabClientAPI.AddUserVirtualCurrency(add, ok, err),
                    result => result.Balance);
            }

            var subtract = new SubtractUserVirtualCurrencyRequest { VirtualCurrency = currency, Amount = -modifier };
            return Call<ModifyUserVirtualCurrencyResult, int>(
                (ok, err) => PlayFabClientAPI.SubtractUserVirtualCurrency(subtract, ok, err),
                result => result.Balance);
        }

        public IObservable<List<ItemInstance>> RedeemCoupon(string couponCode) {
            var request = new RedeemCouponRequest { CouponCode = couponCode };
            return Call<RedeemCouponResult, List<ItemInstance>>(
                (ok, err) => PlayFabClientAPI.RedeemCoupon(request, ok, err),
                result => result.GrantedItems);
        }

        static IObservable<TOut> Call<TResult, TOut>(Action<Action<TResult>, Action<PlayFabError>> call, Func<TResult, TOut> select) {
            return Observable.Create<TOut>(o => {
                call(
                    result => {
                        o.OnNext(select(result));
                        o.OnCompleted();
                    },
                    error => o.OnError(new PFError(error)));
                return Disposable.Empty;
            });
        }
    }
}
