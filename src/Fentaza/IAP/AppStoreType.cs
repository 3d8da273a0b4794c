namespace Fentaza.IAP {
	/// <summary>
	/// The store a purchase was made in.
	/// </summary>
	public enum AppStoreType {
		GooglePlay,
		iTunes
	}
}
