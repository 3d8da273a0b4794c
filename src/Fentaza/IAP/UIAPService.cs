/*
 * Sells the default product catalog's products through Unity IAP. Init registers each product and
 * starts the store; OnInitialized keeps the controller and reports the purchasable products as
 * prices. Purchase needs that controller, so it works only after Init succeeded. Each purchase
 * answers once, through Answer, from ProcessPurchase or OnPurchaseFailed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Fentaza.Economy;

namespace Fentaza.IAP {
	/// <summary>
	/// The store over Unity IAP: the products of the default product catalog, sold by the platform's store.
	/// </summary>
	public class UIAPService : IIAPService, IStoreListener {
		IStoreController _controller;
		Action<IAPResult, List<IAPPrice>> _initCallback;
		/// <summary>
		/// Set by Purchase and cleared by Answer; null means no caller waits.
		/// </summary>
		Action<IAPResult, IAPReceipt> _purchaseCallback;

		public void Init(Action<IAPResult, List<IAPPrice>> callback) {
			_initCallback = callback;
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (ProductCatalogItem item in ProductCatalog.LoadDefaultCatalog().allProducts) {
				// Products are registered under their catalog id and type before the store starts.
				builder.AddProduct(item.id, item.type);
			}
			UnityPurchasing.Initialize(this, builder);
		}

		/// <summary>
		/// Only called once Init has succeeded; the store answers through ProcessPurchase or OnPurchaseFailed.
		/// </summary>
		public void Purchase(string itemId, Action<IAPResult, IAPReceipt> callback) {
			_purchaseCallback = callback;
			_controller.InitiatePurchase(itemId);
		}

		#region IStoreListener
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
			_controller = controller;
			var prices = new List<IAPPrice>();
			foreach (Product product in controller.products.all) {
				// Products that cannot be bought get no price, so GetLocalizedPrice fails for
				// them.
				if (product.availableToPurchase) {
					ProductMetadata m = product.metadata;
					// The cast relies on ItemType keeping Unity's ProductType order.
					prices.Add(new IAPPrice(product.definition.id, m.localizedTitle, m.localizedDescription, true, (ItemType)product.definition.type, m.localizedPrice, m.localizedPriceString, m.isoCurrencyCode));
				}
			}
			_initCallback(new IAPResult(true), prices);
		}

		public void OnInitializeFailed(InitializationFailureReason error) {
			// Prices are null here; callers read them only after checking IsSuccess.
			_initCallback(new IAPResult(false, false, new Exception("UIAP: Store initialization failed: " + error)), null);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
			// A purchase no caller waits for (one left from an earlier run) stays pending with the store.
			if (_purchaseCallback == null) {
				return PurchaseProcessingResult.Pending;
			}

			Product product = e.purchasedProduct;
			// A receipt from "AppleAppStore" counts as iTunes; any other store counts as
			// GooglePlay.
			AppStoreType appStore = JsonUtility.FromJson<PurchaseReceipt>(product.receipt).Store == "AppleAppStore" ? AppStoreType.iTunes : AppStoreType.GooglePlay;
			var receipt = new IAPReceipt(product.definition.id, product.metadata.localizedPrice, product.metadata.isoCurrencyCode, product.transactionID, product.receipt, appStore);
			Answer(new IAPResult(true), receipt);
			// Complete finishes the transaction with the store once the caller has been answered.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
			string itemId = product != null ? product.definition.id : string.Empty;
			// The second IAPResult argument is true only when the player cancelled.
			Answer(new IAPResult(false, reason == PurchaseFailureReason.UserCancelled, new Exception("UIAP: Purchase of " + itemId + " failed: " + reason)), null);
		}
		#endregion

		void Answer(IAPResult result, IAPReceipt receipt) {
			var callback = _purchaseCallback;
			// Cleared before the call, so a callback that starts another purchase keeps its own
			// callback.
			_purchaseCallback = null;
			if (callback != null) {
				callback(result, receipt);
			}
		}
	}
}
