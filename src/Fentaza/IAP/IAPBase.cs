/*
 * Defines the contract each in-app purchase backend fills in: initialize to load priced products,
 * buy, restore earlier purchases, and look up one localized price. Results arrive through
 * callbacks that carry an IAPResult, which tells success, cancellation and error apart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentaza.IAP {
	public abstract class IAPBase : MonoBehaviour {
		/// <summary>
		/// Delegate field that nothing here assigns, so code that raises it must check for null.
		/// </summary>
		public Action<IAPReceipt> OnPurchase;
		public bool IsInitialized { get; protected set; }
		public bool IsProcessing { get; protected set; }

		public List<IAPPrice> Catalog { get; protected set; }
		/// <summary>
		/// Uses the same dictionary shape that Restore hands to its callback.
		/// </summary>
		public Dictionary<string, IAPReceipt> PurchaseHistory { get; protected set; }

		protected IIAPService _iapService;

		public abstract void Init(Action<IAPResult, List<IAPPrice>> callback);
		public abstract void Purchase(string itemId, Action<IAPResult, IAPReceipt> callback);
		public abstract void Restore(Action<IAPResult, Dictionary<string, IAPReceipt>> callback);

		public abstract void GetLocalizedPrice(string itemId, Action<IAPResult, IAPPrice> callback);
	}

	[Serializable]
	public class IAPPrice : IAPItem {
		/// <summary>
		/// Getter-only properties, so the values are fixed at construction.
		/// </summary>
		public ItemType Type { get; }
		public decimal Price { get; }
		public string LocalPrice { get; }
		public string CurrencyCode { get; }
		public IAPPrice(
			string itemId,
			string itemTitle,
			string itemDescription,
			bool isActive,
			ItemType type,
			decimal price,
			string localPrice,
			string currencyCode
		) : base(itemId, itemTitle, itemDescription, isActive) {
			Type = type;
			Price = price;
			LocalPrice = localPrice;
			CurrencyCode = currencyCode;
		}
	}

	public class IAPResult {
		public bool IsSuccess { get; }
		public Exception Error { get; }
		public bool IsCancelled { get; }

		/// <summary>
		/// Only success is required; by default a failure is not cancelled and carries no Error.
		/// </summary>
		public IAPResult(
			bool isSuccess,
			bool isCancelled = false,
			Exception error = null
		) {
			IsSuccess = isSuccess;
			IsCancelled = isCancelled;
			Error = error;
		}
	}
}
