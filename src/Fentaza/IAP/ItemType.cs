namespace Fentaza.IAP {
	/// <summary>
	/// How the store treats a bought item.
	/// </summary>
	public enum ItemType {
		Consumable,
		NonConsumable,
		Subscription
	}
}
