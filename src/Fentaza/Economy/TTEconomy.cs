/*
 * Keeps a local copy of the player's inventory and the catalog, and sends every economy action
 * through PFEconomyService: container purchases, store-receipt unlocks, item consumption, currency
 * changes and coupon redemptions. Each public method builds a UniRx stream that starts from the
 * login stream and chains the service calls. It then patches PlayerInventory and reports through a
 * callback. Failures log an error and hand the callback null, or -1 for integer results. Awake
 * must run before any method, because it creates the service they all share.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UniRx;
using Fentaza.Auth;
using Fentaza.IAP;
using Fentaza.Analytics;

namespace Fentaza.Economy
{
	public class TTEconomy : Singleton<TTEconomy> {
		/// <summary>
		/// Replaced as a whole by GetPlayerInventory and patched in place by the purchase, unlock
		/// and currency methods; it is null until the first fetch succeeds.
		/// </summary>
		public PFInventory PlayerInventory { get; private set; }
		public CatalogItem[] Catalog { get; private set; }

		/// <summary>
		/// Passed by IAPListener to UnlockContainerWithIAP as its callback; it may be null, which
		/// that method checks before invoking.
		/// </summary>
		public Action<PFInventory> OnUnlockIAP;

		private PFEconomyService _economyService;

		#region Lifecycles

		/// <summary>
		/// Protected so other code cannot construct the component with new.
		/// </summary>
		protected TTEconomy () {}

		void Awake() {
			// Created in Awake because Unity runs Awake before Start, so the fetches in Start find
			// the service ready.
			_economyService = new PFEconomyService();
		}

		void Start() {
			// Both fetches subscribe at once and each waits on the login stream on its own, so
			// they can finish in either order.
			GetCatalog();
			GetPlayerInventory();
		}

		void OnEnable() {
		}

		void OnDisable() {
		}

		#endregion

		#region Buy

		public void BuyContainer(string containerId, int priceToPay, string virtualCurrency, Action<PFInventory> callback) {
			BuyContainer(containerId, priceToPay, virtualCurrency, null, callback);
		}

		public void BuyContainer(string containerId, int priceToPay, string virtualCurrency, string storeId, Action<PFInventory> callback) {
			// Polls every frame until PlayerInventory exists, because the success handler appends
			// into it; only then is the purchase sent.
			var stream = WaitLogin().SelectMany(
				delta => {
					return Observable.EveryUpdate()
					.Where(deltaTime => PlayerInventory != null).Take(1);
				}, (delta, inventory) => new { delta, inventory }).SelectMany(
				delta => _economyService.PurchaseItem(containerId, priceToPay, virtualCurrency, storeId),
				(a, purchasedItems) => purchasedItems);
			
			stream.Subscribe(
				purchasedItems => {
					// At this point purchase is done, no we just unlock the container
					_economyService.UnlockContainer(containerId).Subscribe(
						inventory => {
							// Merge rule shared by every unlock path: granted items are appended,
							// and granted currency amounts are added only to currencies the local
							// inventory already holds, so a new currency key is left out until the
							// next full fetch.
							PlayerInventory.Items.AddRange(inventory.Items);
							foreach(var currency in inventory.VirtualCurrencies) {
								if(PlayerInventory.VirtualCurrencies.ContainsKey(currency.Key)){
									PlayerInventory.VirtualCurrencies[currency.Key] += currency.Value;
								}
							}

							if(callback != null) {
								callback(inventory);
							}
						}
					);
				},
				err => {
					// This handler covers login and purchase failures, and the callback receives
					// null.
					UnityEngine.Debug.LogError("TTEconomy: Failed at unlocking container " + containerId);
					if(callback != null) {
						callback(null);
					}
				}
			);
		}

		public void UnlockContainerWithIAP(IAPReceipt receipt, Action<PFInventory> callback) {
			// In debug builds receipts are not validated, and control falls through to the
			// inventory-based path below.
			if(!UnityEngine.Debug.isDebugBuild) {
				IObservable<PFInventory> stream = null;

				// Google Play receipts wrap a JSON payload that is parsed a second time to get the
				// json and signature fields the validator needs.
				if(receipt.AppStore == AppStoreType.GooglePlay) {
					PurchaseReceipt purchaseReceipt = UnityEngine.JsonUtility.FromJson<PurchaseReceipt>(receipt.Receipt);
					GooglePayloadData payloadData = UnityEngine.JsonUtility.FromJson<GooglePayloadData>(purchaseReceipt.Payload);

					stream = WaitLogin().SelectMany(
						delta => {
							// The price goes to the validator in hundredths, truncated to int: a
							// price of 2.50 becomes 250.
							return _economyService.ValidateGooglePlayIAP(receipt.CurrencyCode, (int)(receipt.Price * 100), payloadData.json, payloadData.signature);
						}, (delta, unit) => new { delta, unit }).SelectMany(
						a => _economyService.UnlockContainer(receipt.ItemId),
						(a, newInventory) => newInventory);
				}
				else if(receipt.AppStore == AppStoreType.iTunes) {
					PurchaseReceipt receiptDetails = UnityEngine.JsonUtility.FromJson<PurchaseReceipt>(receipt.Receipt);
					// The iOS path sends the receipt payload as a whole instead of a parsed json
					// and signature pair.
					stream = WaitLogin().SelectMany(
						delta => _economyService.ValidateIOSIAP(receipt.CurrencyCode, (int)(receipt.Price * 100), receiptDetails.Payload),
						(delta, unit) => new { delta, unit }).SelectMany(
						a => _economyService.UnlockContainer(receipt.ItemId),
						(a, newInventory) => newInventory);
				}

				// The stream stays null for any store other than these two, which then also falls
				// through to the path below.
				if(stream != null) {
					stream.Subscribe(
						newInventory => {
							PlayerInventory.Items.AddRange(newInventory.Items);
							foreach(var virtualCurrency in newInventory.VirtualCurrencies) {
								if(PlayerInventory.VirtualCurrencies.ContainsKey(virtualCurrency.Key)){
									PlayerInventory.VirtualCurrencies[virtualCurrency.Key] += virtualCurrency.Value;
								}
							}

							TTAnalytics.Instance.SendIAPEvent(
								receipt.AppStore.ToString(),
								receipt.ItemId,
								receipt.Price,
								receipt.CurrencyCode,
								receipt.TransactionId,
								null,
								true
							);
							if(callback != null) {
								callback(newInventory);
							}
						},
						err => {
							UnityEngine.Debug.LogError("TTEconomy: Failed at validating IAP, unlocking " + receipt.ItemId + " failed");
							if(callback != null) {
								callback(null);
							}
						}
					);

					// Returning here skips the path below; without it a validated receipt would
					// also be bought again through BuyContainer.
					return;
				}
			}

			// If Debug build or N/A receipt type, try standard way
			
			GetPlayerInventory(inventory => {
					// The path below needs a currency code for BuyContainer, so an inventory with
					// no currencies ends with a null callback.
					if(inventory == null || inventory.VirtualCurrencies == null || inventory.VirtualCurrencies.Count == 0) {
						UnityEngine.Debug.LogError("TTEconomy: You must have at least 1 virtual currency set before making any purchase.");
						if(callback != null) {
							callback(null);
						}
						return;
					}

					// Take(1) picks the first key the dictionary enumerates as the currency to buy
					// with.
					inventory.VirtualCurrencies.Keys.ToObservable().Take(1).Subscribe(
						firstCurrency => {
							TTAnalytics.Instance.SendIAPEvent(
								TTIAP.Instance.DefaultModuleName,
								receipt.ItemId,
								receipt.Price,
								receipt.CurrencyCode,
								receipt.TransactionId,
								null,
								true
							);
							// A price of 0 buys the container for nothing in that currency.
							BuyContainer(receipt.ItemId, 0, firstCurrency, callback);
						}
					);
				}
			);
		}

		#endregion

		#region Modifiers

		public void ConsumeItem(string itemInstanceId, Action<int> callback) {
			// Consumes one unit.
			ConsumeItem(itemInstanceId, 1, callback);
		}

		public void ConsumeItem(string itemInstanceId, int quantity, Action<int> callback) {
			IObservable<int> stream = WaitLogin().SelectMany(
				delta => _economyService.ConsumeItem(itemInstanceId, quantity),
				(delta, remaining) => new { delta, remaining }).SelectMany(
				a => {
					return Observable.Create<PFInventory>(
						o => {
							// The inventory is refreshed after consuming, but the stream emits the
							// remaining count from the service. GetPlayerInventory calls back with
							// null on failure, so a failed refresh still lets the count through.
							GetPlayerInventory(result => {
									o.OnNext(result);
									o.OnCompleted();
								}
							);

							// Nothing is returned to cancel, since the refresh callback cannot be
							// detached.
							return Disposable.Empty;
						}
					);
				},
				(a, inventory) => a.remaining);

			stream.Subscribe(
				remaining => {
					if(callback != null) {
						callback(remaining);
					}
				},
				err => {
					UnityEngine.Debug.LogError("TTEconomy: Failed at consuming item, please try again next time");
					if(callback != null) {
						// -1 marks failure and is distinct from a real remaining count of zero.
						callback(-1);
					}
				}
			);
		}

		public void ModifyCurrency(string currency, int modifier, Action<int> callback) {
			IObservable<int> stream = WaitLogin().SelectMany(
				delta => _economyService.ModifyCurrency(currency, modifier),
				(delta, total) => total);

			// The service returns the new balance, so the local entry is overwritten rather than
			// incremented; a currency not yet present is added.
			stream.Subscribe(
				total => {
					// Update local data
					PlayerInventory.VirtualCurrencies[currency] = total;

					if(callback != null) {
						callback(total);
					}
				},
				err => {
					UnityEngine.Debug.LogError("TTEconomy: Failed at modifying currency");
					if(callback != null) {
						callback(-1);
					}
				}
			);
		}

		public void RedeemContainerCoupon(string couponCode, Action<PFInventory> callback) {
			// Waits for login and a loaded inventory, then redeems the coupon and unlocks the
			// container of the first granted item only; the merge follows the same rule as the
			// other unlock paths.
			IObservable<PFInventory> stream = WaitLogin().SelectMany(
				delta => {
					// Wait player inventory to be ready and then proceed. Highly unnecessary but done for simplicity sake
					return Observable.EveryUpdate()
					.Where(deltaTime => PlayerInventory != null).Take(1);
				}, (delta, inventory) => new { delta, inventory }).SelectMany(
				a => _economyService.RedeemCoupon(couponCode),
				(a, items) => new { a, items }).SelectMany(
				a => _economyService.UnlockContainer(a.items[0].ItemId),
				(a, newInventory) => newInventory);

			stream.Subscribe(
				newInventory => {
					PlayerInventory.Items.AddRange(newInventory.Items);
					foreach(var virtualCurrency in newInventory.VirtualCurrencies) {
						if(PlayerInventory.VirtualCurrencies.ContainsKey(virtualCurrency.Key)){
							PlayerInventory.VirtualCurrencies[virtualCurrency.Key] += virtualCurrency.Value;
						}
					}

					if(callback != null) {
						callback(newInventory);
					}
				},
				err => {
					UnityEngine.Debug.LogError("TTEconomy: Error in redeeming coupon code " + couponCode);
					if(callback != null) {
						callback(null);
					}
				}
			);
		}

		#endregion

		#region Fetch

		public void GetPlayerInventory(Action<PFInventory> callback = null) {
			IObservable<PFInventory> stream = WaitLogin().SelectMany(
				delta => {
					return _economyService.GetPlayerInventory();
				}, (delta, inventory) => inventory);

			stream.Subscribe(
				inventory => {
					// Replaces the local copy outright, so any in-place patches made earlier are
					// discarded.
					PlayerInventory = inventory;

					if(callback != null) {
						callback(inventory);
					}
				},
				err => {
					UnityEngine.Debug.LogError("TTEconomy: Failed at refreshing player inventory");
					if(callback != null) {
						callback(null);
					}
				}
			);
		}

		public void GetCatalog(Action<CatalogItem[]> callback = null) {
			IObservable<CatalogItem[]> stream = WaitLogin().SelectMany(
				delta => {
					return _economyService.GetCatalogItems();
				}, (delta, catalog) => catalog);

			stream.Subscribe(
				items => {
					// Stored as returned and only replaced by the next fetch.
					Catalog = items;

					if(callback != null) {
						callback(items);
					}
				},
				err => {
					UnityEngine.Debug.LogError("TTEconomy: Failed at getting existing catalog items");
					if(callback != null) {
						callback(null);
					}
				}
			);
		}

		#endregion

		#region Events

		private void IAPListener(IAPReceipt receipt) {
			// Forwards a store receipt to the unlock flow, with OnUnlockIAP as the callback.
			UnlockContainerWithIAP(receipt, OnUnlockIAP);
		}

		#endregion

		#region Helper

		private IObservable<AuthResult> WaitLogin() {
			// Every request in this class is chained after an emission of this stream, so calls
			// made before login run only once it emits.
			return TTAuth.Instance.LoginStream();
		}
		#endregion
	}
}
