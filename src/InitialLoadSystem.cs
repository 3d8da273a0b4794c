using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;
using System;
using System.Linq;
using UniRx;

/// <summary>
/// Runs the startup steps in a fixed order under a single timeout. It also logs every error signal
/// fired by the load steps.
/// </summary>
public class InitialLoadSystem : IInitializable, IDisposable
{

	[Inject] private CheckLoginSystem checkLoginSystem;
	[Inject] private PatchSystem patchSystem;

	[Inject] private ICloudSaveService cloudSaveService;
	[Inject] private AnnouncementService announcementService;

	[Inject] private IAPScheduleSystem iapScheduleSystem;

	[Inject] private AppStoreServices appStoreServices;

	[Inject] private PlayerDataManager playerDataManager;
	[Inject] private BookKeepingLoadData bookKeepingLoadData;

	[Inject] private InitialLoadSignal.CheckLoginSystemSignal.ConfigStream_Error_Signal checkLogin_ConfigStream_Error_Signal;
	[Inject] private InitialLoadSignal.PatchSystemSignal.ConfigStream_Error_Signal patch_ConfigStream_Error_Signal;
	[Inject] private InitialLoadSignal.CloudSaveSystemSignal.ConfigStream_Error_Signal cloudSave_ConfigStream_Error_Signal;
	[Inject] private InitialLoadSignal.LoadIAPLocalScheduleSystemSignal.ConfigStream_Error_Signal iapLocalSchedule_ConfigStream_Error_Signal;
	[Inject] private InitialLoadSignal.AnnouncementSystemSignal.ConfigStream_Error_Signal announcement_ConfigStream_Error_Signal;

	private ProgressNotifier progress;
	/// <summary>
	/// Timeout measures the wait for each value. The chain emits only after announcements arrive,
	/// so these 30 seconds cover all the steps together.
	/// </summary>
	private float timeoutThreshold = 30f;

	public void Initialize ()
	{
		checkLogin_ConfigStream_Error_Signal.Listen (HandleConfigStreamError);
		patch_ConfigStream_Error_Signal.Listen (HandleConfigStreamError);
		cloudSave_ConfigStream_Error_Signal.Listen (HandleConfigStreamError);
		iapLocalSchedule_ConfigStream_Error_Signal.Listen (HandleConfigStreamError);
		announcement_ConfigStream_Error_Signal.Listen (HandleConfigStreamError);
	}
	public void Dispose()
	{
		checkLogin_ConfigStream_Error_Signal.Unlisten (HandleConfigStreamError);
		patch_ConfigStream_Error_Signal.Unlisten (HandleConfigStreamError);
		cloudSave_ConfigStream_Error_Signal.Unlisten (HandleConfigStreamError);
		iapLocalSchedule_ConfigStream_Error_Signal.Unlisten (HandleConfigStreamError);
		announcement_ConfigStream_Error_Signal.Unlisten (HandleConfigStreamError);
	}

	private void HandleConfigStreamError (Exception ex)
	{
		Debug.LogError ("Init Load Error : " + ex.Message);
	}

	private void HandleConfigStreamError (InitialLoadError error)
	{
		HandleConfigStreamError (error.error);
	}

	public IObservable<Unit> StartLoadData ()
	{
		return Observable.Create<Unit> (obs => {

			var stream = InitLoadStream ().Timeout (TimeSpan.FromSeconds (timeoutThreshold));
			// Finally runs whether the chain completes, errors or times out.
			stream.Finally (() => {
				obs.OnNext (Unit.Default);
				obs.OnCompleted ();
			}).Subscribe (_ => {}, ex => {
				obs.OnError (ex);
			});

			return Disposable.Empty;
		});
	}

	/// <summary>
	/// Reads the saved player data into the live data when subscribed, then marks it as loaded so
	/// saves are let through.
	/// </summary>
	public IObservable<Unit> LoadLocalPlayerData ()
	{
		return Observable.Create<Unit> (obs => {
			try {
				playerDataManager.LoadLocalPlayerData ();
				bookKeepingLoadData.playerDataLoadedProperly = true;
				obs.OnNext (Unit.Default);
				obs.OnCompleted ();
			} catch (Exception ex) {
				obs.OnError (ex);
			}
			return Disposable.Empty;
		});
	}

	private IObservable<Unit> InitLoadStream ()
	{
		// The order is store sign-in, local offer schedule, patch, login check, then
		// announcements. Each SelectMany starts the next step for every value the previous step
		// emits. Earlier results are carried in anonymous objects, but only the announcement
		// result reaches the caller.
		return appStoreServices.SignIn ().SelectMany (storeServices => {
			return iapScheduleSystem.LoadLocalIAPSchedule ().Select (iapScheduleLocal => new {
				storeServices,
				iapScheduleLocal
			});
			}).SelectMany (a => {
				return patchSystem.StartPatchProcess ().Select (downloadStream => new {
					a,
					downloadStream
				});
				}).SelectMany (a => {
					return checkLoginSystem.CheckLogin ().Select (checkLoginData => new {
						a,
						checkLoginData
					});
					}).SelectMany (a => {
						return announcementService.StartDownloadAnnouncements ().Select (AnnouncementData => AnnouncementData);
						});
	}

}
