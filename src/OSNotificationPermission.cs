using UnityEngine;

/// <summary>
/// OS notification permission.
/// </summary>
public enum OSNotificationPermission {
	/// <summary>
	/// The values are set explicitly, so reordering the names keeps 0, 1 and 2 unchanged.
	/// </summary>
	NotDetermined = 0, Denied = 1, Authorized = 2,
}
