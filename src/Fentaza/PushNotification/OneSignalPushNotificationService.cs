/*
 * Push service built on OneSignal. Init registers OnNotificationOpened and sets IsInitialized only
 * inside the IdsAvailable callback, not directly. Each opened notification's title, subtitle and
 * additional data become a PushMessage passed to onMessageReceived when a handler is set.
 */
namespace Fentaza.PushNotification {
	public class OneSignalPushNotificationService : PushBase {
		public OneSignalPushNotificationService() : base() {
		}

		public override void Init() {
			OneSignal.StartInit(FentazaOnesignalSettings.OnesignalAppId, null)
				.HandleNotificationOpened(OnNotificationOpened)
				.EndInit();

			OneSignal.IdsAvailable((playerID, pushToken) => {
				IsInitialized = true;
			});

			OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
		}

		private void OnNotificationOpened(OSNotificationOpenedResult notification) {
			var payload = notification.notification.payload;
			if (onMessageReceived != null)
				onMessageReceived(new PushMessage(payload.title, payload.subtitle, payload.additionalData));
		}

		public override void OnReceiveRemoteNotification(string data) {
			UnityEngine.Debug.Log("See OnNotificationOpened");
		}
	}
}
