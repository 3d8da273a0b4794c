using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.IAP {
	/// <summary>
	/// The Unity IAP store module of TTIAP. Purchases wait for Init's success and run one at a time; each one bought
	/// is kept in PurchaseHistory (by item) and passed to OnPurchase.
	/// </summary>
	public class UIAP : IAPBase {
		public override void Init(Action<IAPResult, List<IAPPrice>> callback) {
			if (_iapService == null) {
				_iapService = new UIAPService();
				Catalog = new List<IAPPrice>();
				PurchaseHistory = new Dictionary<string, IAPReceipt>();
			}

			_iapService.Init((result, prices) => {
				IsInitialized = result.IsSuccess;
				if (result.IsSuccess) {
					Catalog = prices;
				} else {
					Debug.LogWarning(result.Error.Message);
				}
				if (callback != null) {
					callback(result, prices);
				}
			});
		}

		public override void Purchase(string itemId, Action<IAPResult, IAPReceipt> callback) {
			if (!IsInitialized || IsProcessing) {
				string reason = IsProcessing ? "another purchase is in progress" : "the store is not initialized";
				callback(new IAPResult(false, false, new InvalidOperationException("UIAP: Cannot buy " + itemId + ": " + reason)), null);
				return;
			}

			IsProcessing = true;
			_iapService.Purchase(itemId, (result, receipt) => {
				IsProcessing = false;
				if (result.IsSuccess) {
					PurchaseHistory[receipt.ItemId] = receipt;
					if (OnPurchase != null) {
						OnPurchase(receipt);
					}
				}
				callback(result, receipt);
			});
		}

		/// <summary>
		/// The store gives unfinished purchases back by itself when it initializes; this answers with what was bought.
		/// </summary>
		public override void Restore(Action<IAPResult, Dictionary<string, IAPReceipt>> callback) {
			callback(new IAPResult(IsInitialized), PurchaseHistory);
		}

		public override void GetLocalizedPrice(string itemId, Action<IAPResult, IAPPrice> callback) {
			IAPPrice price = Catalog != null ? Catalog.Find(p => p.ItemId == itemId) : null;
			if (price == null) {
				callback(new IAPResult(false, false, new KeyNotFoundException("UIAP: No store price for " + itemId)), null);
				return;
			}
			callback(new IAPResult(true), price);
		}
	}
}
