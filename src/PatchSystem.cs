/*
 * Loads the game configuration at startup. It fetches seven remote config files in parallel,
 * optionally decrypts them, checks them against the app version and saves them locally, then loads
 * the local copy, falling back to the bundled default, and hands the result to GameConfigMutator.
 * Every download failure is logged and turned into a null value, so loading still goes on with
 * whatever is stored locally. Each stage calls UpdateProgress, which steps the notifier created by
 * StartPatchProcess, so that notifier must exist before any stage runs.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using Zenject;
using Progress = InitialLoadConstant.PatchSystemProgressEnum;

public class PatchSystem
{

	[Inject] RemoteConfigValidator remoteConfigValidator;
	[Inject] LocalConfigManager localConfigManager;
	[Inject] SollerioCrypto crypto;
	[Inject] Fentaza.Dreamscapes.BookKeepingPlayerData bookKeepingPlayerData;
	[Inject] GameConfigMutator gameConfigMutator;
	[Inject] PatchSystemConfigUtil patchSystemConfig;

	[Inject] InitialLoadSignal.PatchSystemSignal.ConfigStream_Start_Signal configStream_Start_Signal;
	[Inject] InitialLoadSignal.PatchSystemSignal.ConfigStream_Success_Signal configStream_Success_Signal;
	[Inject] InitialLoadSignal.PatchSystemSignal.ConfigStream_Error_Signal configStream_Error_Signal;
	[Inject] InitialLoadSignal.PatchSystemSignal.ConfigStream_Progress_Signal configStream_Progress_Signal;
	[Inject] InitialLoadSignal.PatchSystemSignal.ConfigStream_End_Signal configStream_End_Signal;

	/// <summary>
	/// Recreated on each StartPatchProcess call and shared by every stage through UpdateProgress.
	/// </summary>
	ProgressNotifier progress;

	#region PUBLIC METHODS

	public IObservable<Unit> StartPatchProcess()
	{
		configStream_Start_Signal.Fire();
		progress = new ProgressNotifier(11, 0, Progress.INIT_GAME_CONFIG.ToString());
		UpdateProgress(Progress.INIT_GAME_CONFIG.ToString());

		// The work starts on each subscription. Finally runs after the client stream ends either
		// way, so the end signal always follows the success or the error signal.
		return Observable.Create<Unit>(obs =>
		{
			ClientStream()
			.Finally(() =>
			{
				progress.Complete(Progress.INIT_GAME_CONFIG_COMPLETED.ToString());
				configStream_Progress_Signal.Fire(progress);
				configStream_End_Signal.Fire();
				obs.OnNext(Unit.Default);
				obs.OnCompleted();
			})
			.Subscribe(_ =>
			{
				configStream_Success_Signal.Fire();
			}, ex =>
			{
				configStream_Error_Signal.Fire(new InitialLoadError(ex));
				obs.OnError(ex);
			});
			return Disposable.Empty;
		});
	}

	public IObservable<Unit> EditorStream()
	{
		// Skips the download and the local copy and applies the bundled default directly; a
		// default-load error reaches the subscriber.
		return LoadDefaultConfig()
				.SelectMany(LoadDefaultConfig =>
					ApplyConfigStream(LoadDefaultConfig),
						(LoadDefaultConfig, applyConfigStream) => applyConfigStream);
	}

	public IObservable<Unit> ClientStream()
	{
		// The download result is discarded and serves only to run the local load afterwards, so a
		// config the download stage has just saved is what LoadConfigStream reads. Because the
		// download stage emits null on any failure, the local load still runs.
		return DownloadConfigStream()
				.SelectMany(downloadStream =>
					LoadConfigStream(), (downloadStream, loadConfigStream) =>
						new { downloadStream, loadConfigStream })
				.SelectMany(a => ApplyConfigStream(a.loadConfigStream), (a, applyConfigStream) => applyConfigStream);
	}

	#endregion

	#region DOWNLOAD STREAM

	IObservable<GameConfigJson> DownloadConfigStream()
	{
		UpdateProgress(Progress.START_DOWNLOAD_PROGRESS.ToString());

		// Validation runs on the decrypted text, but SaveToLocalConfig receives the original
		// download, so the local copy keeps the downloaded form. The specific Catch handlers come
		// before the System.Exception one; otherwise the general handler would absorb the version
		// exceptions before their flags are set.
		return DownloadRemoteConfig()
		.SelectMany(download => DecryptRemoteConfig(download), (download, decrypt) => new { download, decrypt })
		.SelectMany(a => ValidateRemoteConfig(a.decrypt), (a, validate) => new { a, validate })
		.SelectMany(a => SaveToLocalConfig(a.a.download), (a, save) => save)
		.Catch<GameConfigJson, WWWErrorException>(ex =>
		{
			Debug.LogErrorFormat("*** ERROR *** [Downloading Config Stream]\n{0}\nContinue to next stream", ex.RawErrorMessage);
			return Observable.Return<GameConfigJson>(null);
		})
		.Catch<GameConfigJson, OlderVersionException>(ex =>
		{
			Debug.LogErrorFormat("*** ERROR *** [Downloading Config Stream]\n{0}\nContinue to next stream", ex.Message);
			// Marks the app as outdated but not blocked, and loading goes on.
			bookKeepingPlayerData.SetIsAppVersionOutOfDate(true);
			return Observable.Return<GameConfigJson>(null);
		})
		.Catch<GameConfigJson, MandatoryUpdateVersionException>(ex =>
		{
			Debug.LogErrorFormat("*** ERROR *** [Downloading Config Stream]\n{0}\nContinue to next stream", ex.Message);
			bookKeepingPlayerData.SetIsAppVersionOutOfDate(true);
			// A mandatory update sets both flags, since such an app is also out of date.
			bookKeepingPlayerData.SetIsAppVersionMandatoryUpdate(true);
			return Observable.Return<GameConfigJson>(null);
		})
		.Catch<GameConfigJson, System.Exception>(ex =>
		{
			Debug.LogErrorFormat("*** ERROR *** [Downloading Config Stream]\n{0}\nContinue to next stream", ex.Message);
			return Observable.Return<GameConfigJson>(null);
		})
		.Do(_ =>
		{
			Debug.Log("[Download Config Stream] @END");
		});
	}

	IObservable<GameConfigJson> DownloadRemoteConfig()
	{
		// The progress update and the requests below run when this method is called rather than
		// when its result is subscribed, because the WhenAll chain is subscribed at once.
		UpdateProgress(Progress.DOWNLOAD_REMOTE_CONFIG.ToString());

		// An AsyncSubject keeps the final value and completion for subscribers that arrive after
		// the requests finish.
		var subject = new AsyncSubject<GameConfigJson>();

		// WhenAll yields the responses in argument order, so indexes 0 to 6 follow the same field
		// order that DecryptRemoteConfig passes to the constructor. One failed request fails the
		// whole batch, and CatchIgnore forwards that error into the subject.
		Observable
		.WhenAll(
			ObservableWWW.Get(patchSystemConfig.VersionURL),
			ObservableWWW.Get(patchSystemConfig.AdsURL),
			ObservableWWW.Get(patchSystemConfig.AnalyticsURL),
			ObservableWWW.Get(patchSystemConfig.BoostersURL),
			ObservableWWW.Get(patchSystemConfig.GameplayURL),
			ObservableWWW.Get(patchSystemConfig.LocalizationURL),
			ObservableWWW.Get(patchSystemConfig.MiscURL)
		)
		.CatchIgnore((System.Exception ex) =>
		{
			subject.OnError(ex);
		})
		.Subscribe(response =>
		{
			var res = new GameConfigJson(
				response[0], response[1], response[2], response[3],
				response[4], response[5], response[6]
			);
			subject.OnNext(res);
			subject.OnCompleted();
		});

		return subject.AsObservable();
	}

	IObservable<GameConfigJson> DecryptRemoteConfig(GameConfigJson input)
	{
		UpdateProgress(Progress.DECRYPT_REMOTE_CONFIG.ToString());

		// Without encryption the input passes through unchanged; otherwise each of the seven
		// fields is Base64-decoded and decrypted into a new GameConfigJson.
		if (!patchSystemConfig.IsUsingEncryption)
		{
			return Observable.Return<GameConfigJson>(input);
		}
		else
		{
			var decrypted = new GameConfigJson(
				crypto.DecryptFromBase64String(input.Version),
				crypto.DecryptFromBase64String(input.Ads),
				crypto.DecryptFromBase64String(input.Analytics),
				crypto.DecryptFromBase64String(input.Booster),
				crypto.DecryptFromBase64String(input.Gameplay),
				crypto.DecryptFromBase64String(input.Localization),
				crypto.DecryptFromBase64String(input.Misc)
			);
			return Observable.Return<GameConfigJson>(decrypted);
		}
	}

	/// <summary>
	/// Turns the two version exceptions into error notifications for the Catch handlers in
	/// DownloadConfigStream; other exceptions from Validate are not caught here.
	/// </summary>
	IObservable<Unit> ValidateRemoteConfig(GameConfigJson remoteConfigs)
	{
		UpdateProgress(Progress.VALIDATE_REMOTE_CONFIG.ToString());

		try
		{
			remoteConfigValidator.Validate(remoteConfigs);
			return Observable.ReturnUnit();
		}
		catch (OlderVersionException ex)
		{
			return Observable.Throw<Unit>(ex);
		}
		catch (MandatoryUpdateVersionException mandatoryEx)
		{
			return Observable.Throw<Unit>(mandatoryEx);
		}
	}

	IObservable<GameConfigJson> SaveToLocalConfig(GameConfigJson configJson)
	{
		UpdateProgress(Progress.SAVE_TO_LOCAL_CONFIG.ToString());

		// A false result becomes an error. The download stage swallows it, but in the
		// default-config fallback it fails the whole client stream.
		if (localConfigManager.SaveLocalConfig(configJson))
		{
			return Observable.Return<GameConfigJson>(configJson);
		}
		else
		{
			return Observable.Throw<GameConfigJson>(
				new System.Exception("Cannot save to local config")
			);
		}
	}

	#endregion

	#region DATA LOADER STREAM

	IObservable<GameConfigJson> LoadConfigStream()
	{
		UpdateProgress(Progress.START_LOAD_CONFIG_PROGRESS.ToString());

		// A failed local load falls back to the bundled default, which is then saved so that a
		// local copy exists. If loading or saving the default fails, the error reaches
		// StartPatchProcess's error handler.
		return LoadLocalConfig()
				.Catch<GameConfigJson, System.Exception>(ex =>
				{
					Debug.LogError("Load Local Config Error : " + ex.Message);
					var loadJSON = LoadDefaultConfig().SelectMany(loadResult =>
					{
						return SaveToLocalConfig(loadResult);
					}, (loadResult, saveResult) => saveResult);
					return loadJSON;
				})
				.Do(_ =>
				{
					Debug.Log("[Load Config Stream] @END");
				});
	}

	IObservable<GameConfigJson> LoadLocalConfig()
	{
		UpdateProgress(Progress.LOAD_FROM_LOCAL_CONFIG.ToString());

		GameConfigJson localConfig;
		if (localConfigManager.LoadLocalConfig(out localConfig))
		{
			return Observable.Return<GameConfigJson>(localConfig);
		}
		else
		{
			return Observable.Throw<GameConfigJson>(
				new System.Exception("Error Load Local Config, Fallback to default config")
			);
		}
	}

	IObservable<GameConfigJson> LoadDefaultConfig()
	{
		UpdateProgress(Progress.LOAD_DEFAULT_CONFIG.ToString());

		try
		{
			var loadedConfig = localConfigManager.LoadDefaultConfig();
			return Observable.Return<GameConfigJson>(loadedConfig);
		}
		catch (System.Exception ex)
		{
			return Observable.Throw<GameConfigJson>(ex);
		}
	}

	#endregion

	IObservable<Unit> ApplyConfigStream(GameConfigJson configJson)
	{
		UpdateProgress(Progress.APPLY_CONFIG.ToString());
		// The config is applied when this method is called, which happens when the previous stage
		// emits, not when the returned Unit is subscribed.
		gameConfigMutator.SetGameConfig(configJson);
		return Observable.ReturnUnit();
	}

	void UpdateProgress(string message)
	{
		progress.Increment(1, message);
		configStream_Progress_Signal.Fire(progress);
	}

}
