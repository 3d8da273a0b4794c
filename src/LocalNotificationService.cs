/*
 * Schedules the device's local notifications while the app is away and cancels them when it
 * returns. Styles are read from a Resources JSON into a dictionary keyed by ID. On start and on
 * resume, the ids saved by PlayerDataManager are cancelled and cleared. On pause or dispose, a
 * batch is scheduled: full lives, 1, 3 and 7 day reminders, and expiring IAP offers. Their ids are
 * then saved so the next cancel can find them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using GlobalSignal = Fentaza.Dreamscapes.GlobalSignal;
using UnityEngine;
using Zenject;

public class LocalNotificationService : IInitializable, System.IDisposable
{
	[Inject] private BookKeepingPlayerData bookKeepingPlayerData;
	[Inject] private LifeSystem lifeSystem;
	[Inject] private AssetLoader assetLoader;
	[Inject] private BookKeepingLoadData bookKeepingLoadData;
	[Inject] private PlayerIAPDataMutator playerIAPDataMutator;
	[Inject] private GlobalSignal.OnApplicationPauseSignal onApplicationPauseSignal;
	[Inject] private PlayerDataManager playerDataManager;

	private const string LOCAL_NOTIFICATION_DATA_RESOURCES_PATH = "Global Settings/LocalNotification";

	/// <summary>
	/// Each push reads its key from here with the indexer, which throws KeyNotFoundException when
	/// the JSON lacks that ID.
	/// </summary>
	private Dictionary<string, LocalNotificationData> localNotificationData;

	private const string LocKey = "LocalNotification";
	private bool notifPushed;
	/// <summary>
	/// Ids scheduled in this batch; cancelling replaces the list with the saved one.
	/// </summary>
	private List<int> pushedNotificationIds;

	private const string KEY_FULL_LIVES = "FULL_LIVES";
	private const string KEY_LEFT_1_DAY = "LEFT_1_DAY";
	private const string KEY_LEFT_3_DAY = "LEFT_3_DAY";
	private const string KEY_LEFT_7_DAY = "LEFT_7_DAY";
	private const string KEY_IAP_OFFER_EXPIRING = "IAP_OFFER_EXPIRING";

	/// <summary>
	/// The styles must be loaded before any push, and cancelling here removes whatever an earlier
	/// session left scheduled.
	/// </summary>
	public void Initialize ()
	{
		pushedNotificationIds = new List<int> ();
		LoadLocalNotificationData ();
		LocalNotification_CancelAllNotifications ();
		onApplicationPauseSignal.Listen (HandleOnApplicationPause);
	}
	public void Dispose()
	{
		LocalNotification_PushOnDisposeNotifications ();
		onApplicationPauseSignal.Unlisten (HandleOnApplicationPause);
	}

	void HandleOnApplicationPause (bool paused)
	{
		if (paused) {
			LocalNotification_PushOnDisposeNotifications ();
		} else {
			LocalNotification_CancelAllNotifications ();
		}
	}

    void LoadLocalNotificationData()
    {
        localNotificationData = new Dictionary<string, LocalNotificationData>();
        var t = assetLoader.LoadResources<TextAsset>(LOCAL_NOTIFICATION_DATA_RESOURCES_PATH);
        var data = JsonConvert.DeserializeObject<LocalNotificationData[]>(t.text);
        for (int i = 0; i < data.Length; i++){
            // Add throws on a duplicate or null ID.
            localNotificationData.Add(data[i].ID, data[i]);
        }
	}

	/// <summary>
	/// Cancels every saved id, then empties both the in-memory list and the saved data.
	/// </summary>
	public void LocalNotification_CancelAllNotifications()
	{
		notifPushed = false;
		pushedNotificationIds = playerDataManager.LoadLocalNotificationData ();
		for (int i = 0; i < pushedNotificationIds.Count; i++) {
			LocalNotification.CancelNotification (pushedNotificationIds[i]);
		}
		pushedNotificationIds.Clear ();
		playerDataManager.ClearLocalNotificationData ();
		Debug.Log ("Clear All Local Notification");
	}

	/// <summary>
	/// Cancels the saved notifications first so the new batch replaces them, and saves the batch's
	/// ids last so they include every push.
	/// </summary>
	public void LocalNotification_PushOnDisposeNotifications ()
	{
		if (!notifPushed) {
			notifPushed = true;
			LocalNotification_CancelAllNotifications ();
			LocalNotification_Push_FullLives ();
			LocalNotification_Push_NotPlayInOneDay ();
			LocalNotification_Push_NotPlayInThreeDay ();
			LocalNotification_Push_NotPlayInSevenDay ();
			LocalNotification_Push_AllIAPOfferExpiring ();
			LocalNotification_SavePushedLocalNotificationData ();
			Debug.Log ("Push All Local Notification");
		}
	}

	void LocalNotification_SavePushedLocalNotificationData()
	{
		playerDataManager.SaveLocalNotificationData (pushedNotificationIds);
	}

	/// <summary>
	/// The delay is given in seconds and multiplied by 1000 for SendNotification. Each push takes
	/// the next id from the static counter, so ids keep rising for the whole process: 1, then 2,
	/// then 3.
	/// </summary>
	void LocalNotification_PushLocalNotification(long delayInSeconds, string message, Color localNotificationBgColor)
	{
		string badgeTitle = Application.productName;
		LocalNotification.SendNotification (notificationId, delayInSeconds * 1000, badgeTitle, message, localNotificationBgColor, true, true, true, string.Empty, null, "default");
		pushedNotificationIds.Add (notificationId);
		notificationId++;
	}

	/// <summary>
	/// Shared by all instances and never reset.
	/// </summary>
	static int notificationId = 1;
	/// <summary>
	/// Skipped when lives are unlimited or already full. The delay is TimeUntilLifeFull truncated
	/// to whole seconds, so 0.7 s becomes 0 and nothing is sent.
	/// </summary>
	public void LocalNotification_Push_FullLives()
	{
		if (bookKeepingPlayerData.IsPlayerLifeUnlimited) {
			return;
		}

		if (bookKeepingPlayerData.IsPlayerLifeMaximum) {
			return;
		}

		long delayInSeconds = (long)lifeSystem.TimeUntilLifeFull;
		if (delayInSeconds > 0) {
			LocalNotification_PushLocalNotification (delayInSeconds, LocalizationWrapper.GetTranslation (LocKey + "/" + KEY_FULL_LIVES), localNotificationData[KEY_FULL_LIVES].bgColor);
		}
	}

	/// <summary>
	/// 86400 s is one day, 259200 s three days and 604800 s seven days.
	/// </summary>
	public void LocalNotification_Push_NotPlayInOneDay()
	{
		LocalNotification_PushLocalNotification (86400, LocalizationWrapper.GetTranslation (LocKey + "/" + KEY_LEFT_1_DAY), localNotificationData[KEY_LEFT_1_DAY].bgColor);
	}
	public void LocalNotification_Push_NotPlayInThreeDay()
	{
		LocalNotification_PushLocalNotification (259200, LocalizationWrapper.GetTranslation (LocKey + "/" + KEY_LEFT_3_DAY), localNotificationData[KEY_LEFT_3_DAY].bgColor);
	}
	public void LocalNotification_Push_NotPlayInSevenDay()
	{
		LocalNotification_PushLocalNotification (604800, LocalizationWrapper.GetTranslation (LocKey + "/" + KEY_LEFT_7_DAY), localNotificationData[KEY_LEFT_7_DAY].bgColor);
	}

	/// <summary>
	/// For each level and online IAP schedule the player has met that is still valid, it schedules
	/// a notice three hours before the offer ends. With 5 h left, 18000 - 10800 gives a delay of
	/// 7200 s. Offers with three hours or less left get no notice.
	/// </summary>
	public void LocalNotification_Push_AllIAPOfferExpiring()
	{
		float threeHourSecond = 10800f;

		for (int i = 0; i < bookKeepingLoadData.iapScheduleLevelData.Count; i++) {	
			if (playerIAPDataMutator.IAPLevelSchedule_EverEncounterIAP((IAPScheduleData)bookKeepingLoadData.iapScheduleLevelData[i]) && playerIAPDataMutator.IsIAPScheduleValid(bookKeepingLoadData.iapScheduleLevelData[i])) {
				var timeLeftInSecondSpan = playerIAPDataMutator.IAPLevelSchedule_GetRemainingTimeSpan (bookKeepingLoadData.iapScheduleLevelData[i]);
				if (timeLeftInSecondSpan.TotalSeconds > threeHourSecond ){
					var finaltimelefttime = timeLeftInSecondSpan.Subtract (System.TimeSpan.FromSeconds (threeHourSecond));
					LocalNotification_Push_IAPOfferExpiring ((long)finaltimelefttime.TotalSeconds);
				}
			}
		}
		for (int i = 0; i < bookKeepingLoadData.iapScheduleOnlineData.Count; i++) {
			
			if (playerIAPDataMutator.IAPLevelSchedule_EverEncounterIAP(bookKeepingLoadData.iapScheduleOnlineData[i]) && playerIAPDataMutator.IsIAPScheduleValid(bookKeepingLoadData.iapScheduleOnlineData[i])) {
				var timeLeftInSecondSpan = playerIAPDataMutator.IAPLevelSchedule_GetRemainingTimeSpan (bookKeepingLoadData.iapScheduleOnlineData[i]);
				if (timeLeftInSecondSpan.TotalSeconds > threeHourSecond ){
					var finaltimelefttime = timeLeftInSecondSpan.Subtract (System.TimeSpan.FromSeconds (threeHourSecond));
					LocalNotification_Push_IAPOfferExpiring ((long)finaltimelefttime.TotalSeconds);
				}
			}
		}
	}

	public void LocalNotification_Push_IAPOfferExpiring(long timeLeftInSeconds)
	{
		LocalNotification_PushLocalNotification (timeLeftInSeconds, LocalizationWrapper.GetTranslation (LocKey + "/" + KEY_IAP_OFFER_EXPIRING), localNotificationData[KEY_IAP_OFFER_EXPIRING].bgColor);
	}
}
