/*
 * Auth backend that uses a device identifier as the user id. Init runs only once: it asks a native
 * Android Java class for the id, caches it, and marks the user as logged in. Login changes no
 * state and only logs a warning.
 */
using UnityEngine;

namespace Fentaza.Auth {
	public class DeviceAuth : AuthBase {
		private string cachedDeviceID = string.Empty;

		public DeviceAuth() : base() {
		}

		public override void Init() {
			if (IsInitialized)
				return;
			
			if (string.IsNullOrEmpty(cachedDeviceID))
				cachedDeviceID = GenerateDeviceID();
			IsInitialized = true;
			this.UserId = cachedDeviceID;
			IsLoggedIn = true;
		}

		public override void Login() {
			if (IsLoggedIn)
				Debug.LogWarning("DeviceAuth: Player has already logged in with Device ID: " + this.UserId);
			else
				Debug.LogWarning("DeviceAuth: Please initialize Device Authentication first.");
		}

		private string GenerateDeviceID() {
			using (AndroidJavaClass deviceInfoClass = new AndroidJavaClass("com.torrorix.util.DeviceInfo")) {
				return deviceInfoClass.CallStatic<string>("GetDeviceID");
			}
		}
	}
}
