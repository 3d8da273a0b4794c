using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;
using System;
using System.Collections.Generic;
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
	[Inject] private RemoteAssetsConfig remoteAssetsConfig;
	[Inject] private PatchLevelDataManifestSystem patchLevelDataManifestSystem;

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

	[Inject] private InitialLoadSignal.CheckLoginSystemSignal.ConfigStream_Progress_Signal checkLogin_ConfigStream_Progress_Signal;
	[Inject] private InitialLoadSignal.PatchSystemSignal.ConfigStream_Progress_Signal patch_ConfigStream_Progress_Signal;
	[Inject] private InitialLoadSignal.LoadIAPLocalScheduleSystemSignal.ConfigStream_Progress_Signal iapLocalSchedule_ConfigStream_Progress_Signal;
	[Inject] private InitialLoadSignal.AnnouncementSystemSignal.ConfigStream_Progress_Signal announcement_ConfigStream_Progress_Signal;

	[Inject] private InitialLoadSignal.Progress_Signal progress_Signal;
	[Inject] private InitialLoadSignal.Error_Signal error_Signal;

	/// <summary>
	/// The whole load: the five steps that report progress (the level download only when levels are missing), each
	/// worth 100.
	/// </summary>
	private const int STEP_COUNT = 5;
	private ProgressNotifier progress = new ProgressNotifier (STEP_COUNT * 100, 0, string.Empty);
	private readonly Dictionary<ProgressNotifier, float> stepPercents = new Dictionary<ProgressNotifier, float> ();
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

		checkLogin_ConfigStream_Progress_Signal.Listen (HandleConfigStreamProgress);
		patch_ConfigStream_Progress_Signal.Listen (HandleConfigStreamProgress);
		iapLocalSchedule_ConfigStream_Progress_Signal.Listen (HandleConfigStreamProgress);
		announcement_ConfigStream_Progress_Signal.Listen (HandleConfigStreamProgress);
	}
	public void Dispose()
	{
		checkLogin_ConfigStream_Error_Signal.Unlisten (HandleConfigStreamError);
		patch_ConfigStream_Error_Signal.Unlisten (HandleConfigStreamError);
		cloudSave_ConfigStream_Error_Signal.Unlisten (HandleConfigStreamError);
		iapLocalSchedule_ConfigStream_Error_Signal.Unlisten (HandleConfigStreamError);
		announcement_ConfigStream_Error_Signal.Unlisten (HandleConfigStreamError);

		checkLogin_ConfigStream_Progress_Signal.Unlisten (HandleConfigStreamProgress);
		patch_ConfigStream_Progress_Signal.Unlisten (HandleConfigStreamProgress);
		iapLocalSchedule_ConfigStream_Progress_Signal.Unlisten (HandleConfigStreamProgress);
		announcement_ConfigStream_Progress_Signal.Unlisten (HandleConfigStreamProgress);
	}

	private void HandleConfigStreamError (Exception ex)
	{
		Debug.LogError ("Init Load Error : " + ex.Message);
	}

	/// <summary>
	/// Hands the error on to the splash, which shows it only when the error asks for its window
	/// (the level downloads' errors, with their retry).
	/// </summary>
	private void HandleConfigStreamError (InitialLoadError error)
	{
		Debug.LogError ("Init Load Error : " + error.error.Message);
		error_Signal.Fire (error);
	}

	/// <summary>
	/// Each step reports its own progress from 0 to 1; the splash sees their sum over all steps,
	/// with the message of the step that reported last.
	/// </summary>
	private void HandleConfigStreamProgress (ProgressNotifier stepProgress)
	{
		stepPercents[stepProgress] = stepProgress.CurrentPercent;
		progress.Update ((int)(stepPercents.Values.Sum () * 100), STEP_COUNT * 100, stepProgress.CurrentMessage);
		progress_Signal.Fire (progress);
	}

	public IObservable<Unit> StartLoadData ()
	{
		return Observable.Create<Unit> (obs => {
			progress = new ProgressNotifier (STEP_COUNT * 100, 0, string.Empty);
			stepPercents.Clear ();

			var stream = InitLoadStream ().Timeout (TimeSpan.FromSeconds (timeoutThreshold));
			stream = stream.Catch<Unit, Exception> (RetryAfterError);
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
	/// A failed or timed-out load shows the splash's error window. Its retry runs the load again,
	/// and the stream goes on only once a load succeeds.
	/// </summary>
	private IObservable<Unit> RetryAfterError (Exception ex)
	{
		var retry = new AsyncSubject<Unit> ();
		var error = new InitialLoadError (ex, true);
		error.AddButton ("UI-new/general/button/retry", () => {
			retry.OnNext (Unit.Default);
			retry.OnCompleted ();
		}, InitialLoadErrorButtonData.ButtonType.YES);
		HandleConfigStreamError (error);

		return retry.SelectMany (_ => {
			progress = new ProgressNotifier (STEP_COUNT * 100, 0, string.Empty);
			stepPercents.Clear ();
			return InitLoadStream ().Timeout (TimeSpan.FromSeconds (timeoutThreshold)).Catch<Unit, Exception> (RetryAfterError);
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

	/// <summary>
	/// The app config the remote assets config names, whose level manifest's missing levels are
	/// downloaded before the manifest is applied.
	/// </summary>
	private IObservable<AppConfigUnified> PatchLevelDataManifest ()
	{
		return ObservableWWW.Get (remoteAssetsConfig.AppConfigURL)
			.Select (AppConfigParser.ParseJson)
			.SelectMany (patchLevelDataManifestSystem.DownloadAndSaveMissingLevels);
	}

	private IObservable<Unit> InitLoadStream ()
	{
		// The order is store sign-in, local offer schedule, patch, level manifest, login check, then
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
					return PatchLevelDataManifest ().Select (appConfig => a);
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
