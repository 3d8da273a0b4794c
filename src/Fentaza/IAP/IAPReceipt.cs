namespace Fentaza.IAP {
	/// <summary>
	/// A finished store purchase; Receipt is the store's receipt JSON, which the backend validates.
	/// </summary>
	public class IAPReceipt {
		public string ItemId { get; }
		public decimal Price { get; }
		public string CurrencyCode { get; }
		public string TransactionId { get; }
		public string Receipt { get; }
		public AppStoreType AppStore { get; }

		public IAPReceipt(string itemId, decimal price, string currencyCode, string transactionId, string receipt, AppStoreType appStore) {
			ItemId = itemId;
			Price = price;
			CurrencyCode = currencyCode;
			TransactionId = transactionId;
			Receipt = receipt;
			AppStore = appStore;
		}
	}
}
