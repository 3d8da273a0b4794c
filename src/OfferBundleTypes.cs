using UnityEngine;

/// <summary>
/// Offer types.
/// </summary>
public enum OfferBundleTypes {
	/// <summary>
	/// ONLINE is 0, the default for an unset field of this type.
	/// </summary>
	ONLINE, LOCAL
}
