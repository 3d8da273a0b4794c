/*
 * Runs the periodic challenge banner window: a countdown, a start, finished or expired text and
 * banner image, and buttons to close the window or enter the challenge. OnEnable subscribes to the
 * challenge system's current data. Each non-null value restarts the per-frame countdown, caches
 * the data, checks whether the player has reached the challenge's max level and loads the matching
 * banner. Lets Go checks for and downloads missing levels through the patch system, records the
 * result for analytics and then loads the challenge menu scene through the loading screen.
 * Subscriptions live in a CompositeDisposable that is cleared on disable, and the countdown stops
 * on destroy.
 */
using System;
using System.Collections;
using CotcSdk;
using UnityCommon;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Fentaza.Dreamscapes;
using GlobalSignal = Fentaza.Dreamscapes.GlobalSignal;
using UI = Fentaza.Dreamscapes.UI;

public class PeriodicChallengeWindowViewController : PrefabBasedMono
{
	[Inject] private PeriodicChallengeSystem periodicChallengeSystem;
	[Inject] private UI.UIEvent _uiEvent;
	[Inject] private ZenjectSceneLoader sceneloader;
	[Inject] private PlayerLevelProgressSystem playerLevelProgressSystem;
	[Inject] private ImageDownloader imageDownloader;
	[InjectOptional] private PatchLevelDataManifestSystem patchLevelDataManifestSystem;
	[Inject] private BookKeepingAnalyticsData bookKeepingAnalyticsData;
	[InjectOptional] private InitialLoadSignal.PatchSystemSignal.ConfigStream_Error_Signal downloadLevelErrorSignal;
	[Inject] private GlobalSignal.ClickLogSignal clickLogSignal;
	[Inject] private PeriodicChallengeSignal.PeriodicLevelCheckSignal periodicLevelCheckSignal;
	[Inject] private PeriodicChallengeSignal.PeriodicLevelCheckResultSignal periodicLevelCheckResultSignal;

	#region TIMER	
	private IEnumerator coroutineTimer;
	/// <summary>
	/// Set on each challenge data change. SetChallengeValid reads it and combines it with time
	/// validity on every timer frame.
	/// </summary>
	private bool isLevelMax = false;
	private CompositeDisposable compositeDisposable;
	/// <summary>
	/// Holds the latest non-null challenge data; the Display methods take their banner URLs from
	/// it.
	/// </summary>
	private PeriodicChallengeActionData cachedPeriodicChallengeActionData;
	private bool objectDestroyed;

	public GameObject timerObject;
	public Text textTimer;

	public GameObject textStartChallenge;
	public GameObject textFinishChallenge;
	public GameObject textExpiredChallenge;

	public Button buttonClose;
	public Button buttonOK;
	public Button buttonLetsGo;

	public Image imageBannerLoadingDark;
	public Image imageBannerLoading;
	public RawImage imageBanner;

	#endregion

	public override void Reset()
	{

	}

	private void Awake()
	{
		compositeDisposable = new CompositeDisposable();
	}

	private void OnEnable()
	{
		// Clear in OnDisable drops this subscription, and each OnEnable subscribes again.
		periodicChallengeSystem.currentPeriodicChallengeData.Subscribe(HandleCurrentPeriodicChallengeDataChanged).AddTo(compositeDisposable);
		buttonClose.onClick.AddListener(HandleButtonCloseClicked);
		buttonOK.onClick.AddListener(HandleButtonCloseClicked);
		buttonLetsGo.onClick.AddListener(HandleButtonLetsGoClicked);
		// The error signal is optionally injected, so it is listened to only when it is bound.
		if(downloadLevelErrorSignal != null)
		{
			downloadLevelErrorSignal.Listen(HandleLoadLevelError);
		}

	}

	private void OnDisable()
	{
		// Clear, unlike Dispose, leaves the CompositeDisposable usable for the next OnEnable.
		compositeDisposable.Clear();
		buttonClose.onClick.RemoveListener(HandleButtonCloseClicked);
		buttonOK.onClick.RemoveListener(HandleButtonCloseClicked);
		buttonLetsGo.onClick.RemoveListener(HandleButtonLetsGoClicked);
		if(downloadLevelErrorSignal != null)
		{
			downloadLevelErrorSignal.Unlisten(HandleLoadLevelError);
		}
	}

	private void OnDestroy()
	{
		objectDestroyed = true;
		StopTimer();
	}

	private void HandleCurrentPeriodicChallengeDataChanged(PeriodicChallengeActionData value)
	{
		if (value != null)
		{
			StopTimer();
			StartTimer();
			cachedPeriodicChallengeActionData = value;
			isLevelMax = playerLevelProgressSystem.IsLeveMax(value.periodicChallengeData.configData.periodicChallengeId);
			SetChallengeValid(isLevelMax);
			if (value != null)
			{
				// Banner choice: an invalid date gives the expiry image, max level gives the end
				// image, and anything else gives the start image. The countdown later swaps to the
				// expiry image when time runs out.
				if (cachedPeriodicChallengeActionData.IsDateValid())
				{
					if (!isLevelMax)
					{
						DisplayStartImage();
					}
					else
					{
						DisplayEndImage();
					}
				}
				else
				{
					DisplayExpiryImage();
				}
			}
		}
		else
		{
			// Null data stops the countdown and leaves the current texts and banner as they are.
			StopTimer();
		}
	}

	void HandleButtonCloseClicked()
	{
		_uiEvent.TriggerChangeActiveState(UI.EnumButtonBehavior.PopState, UI.EnumState.None, new UI.ModalStruct());
	}

	void HandleButtonLetsGoClicked()
	{
		// Lets Go does nothing when no patch system is bound.
		if (patchLevelDataManifestSystem != null)
		{
			clickLogSignal.Fire(new ClickLogData(AnalyticsConst.ClickLogPageId.GO_PERIODIC_CHALLANGE,AnalyticsConst.ClickLogSource.TOP_BAR));

			// Only completion matters: it loads the menu scene. If the download errors, the inner
			// observer never completes the outer one, so no scene is loaded.
			CheckPeriodicChallengeLevels()
				.Select(checkLevels=>checkLevels)
				.Subscribe(_ =>{  }, ()=> { SceneLoaderWrapper.LoadLoadingScreenToScene("06-Periodic-Challenge-Menu",sceneloader); });
		}	
	}

	IObservable<Unit> CheckPeriodicChallengeLevels()
	{
		// The work starts on subscription. It switches to the pending state, tags the analytics
		// source and fires the check signal. It then downloads missing levels, with Merge limited
		// to one task at a time. The first result sets SUCCESS when an update was available and
		// NO_UPDATE otherwise, fires the result signal, then emits once and completes.
		// Disposable.Empty means that unsubscribing does not cancel the download.
		return Observable.Create<Unit>( obs =>
			{
				_uiEvent.TriggerChangeActiveState(UI.EnumButtonBehavior.GoToState, UI.EnumState.DownloadPeriodicChallengeLevelPending, new UI.ModalStruct());

				bookKeepingAnalyticsData.periodicLevelCheckSource = AnalyticsConst.PeriodicLevelCheckSource.PCBANNER;
				periodicLevelCheckSignal.Fire();

				List<IObservable<bool>> tasks = new List<IObservable<bool>>();

				// Levels are read from the system's current challenge data, not from the cached
				// copy.
				var periodicChallengeLevelConfig = periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.levelRewardData;
				tasks.Add(patchLevelDataManifestSystem.DownloadAndSaveMissingLevels(periodicChallengeLevelConfig));

				Observable.Merge(tasks, 1)
					.DoOnError(err=>
						{
							bookKeepingAnalyticsData.periodicLevelCheckResult = AnalyticsConst.PeriodicLevelCheckResult.ERROR;
						})
					.Subscribe(updateAvailable =>{
						if(updateAvailable){
							bookKeepingAnalyticsData.periodicLevelCheckResult = AnalyticsConst.PeriodicLevelCheckResult.SUCCESS;
						}else{
							bookKeepingAnalyticsData.periodicLevelCheckResult = AnalyticsConst.PeriodicLevelCheckResult.NO_UPDATE;
						}

						periodicLevelCheckResultSignal.Fire();

						obs.OnNext(Unit.Default);
						obs.OnCompleted();
						});

				return Disposable.Empty;
			});
	}
		

	private void HandleLoadLevelError(InitialLoadError error)
	{
		_uiEvent.TriggerChangeActiveState(UI.EnumButtonBehavior.GoToState, UI.EnumState.DownloadPeriodicChallengeLevelFailed, new UI.ModalStruct());
	}

	#region TIMER
	private void StartTimer()
	{
		StopTimer();

		coroutineTimer = Coroutine_RefreshTimer();
		coroutineTimer.StartUpdateMicroCoroutine();
	}

	private void StopTimer()
	{
		if (coroutineTimer != null)
		{
			StopCoroutine(coroutineTimer);
			coroutineTimer = null;
		}
	}

	private void RefreshTimer(System.TimeSpan timeSpanRemaining)
	{
		if (textTimer != null)
		{
			textTimer.text = timeSpanRemaining.ToTimeString();
		}

		// Time counts as valid while more than zero seconds remain, and the buttons and texts are
		// re-evaluated every frame.
		bool isTimeValid = timeSpanRemaining.TotalSeconds > 0f;
		SetChallengeValid(isTimeValid);
	}

	/// <summary>
	/// Time valid and below max level shows Lets Go, the timer and the start text. Time valid at
	/// max level shows OK and the finished text. Time expired shows OK and the expired text,
	/// whatever the level.
	/// </summary>
	private void SetChallengeValid(bool isTimeValid)
	{
		bool isShowGoButton = isTimeValid && !isLevelMax;

		if (buttonLetsGo != null)
		{
			buttonLetsGo.gameObject.SetActive(isShowGoButton);
		}

		if (buttonOK != null)
		{
			buttonOK.gameObject.SetActive(!isShowGoButton);
		}

		if (timerObject != null)
		{
			timerObject.SetActive(isShowGoButton);
		}

		if (textStartChallenge != null)
		{
			textStartChallenge.SetActive(isShowGoButton);
		}

		if (textFinishChallenge != null)
		{
			textFinishChallenge.SetActive(isLevelMax && isTimeValid);
		}

		if (textExpiredChallenge != null)
		{
			textExpiredChallenge.SetActive(!isTimeValid);
		}
	}

	/// <summary>
	/// The loop reads the remaining time every frame until it reaches zero. If it starts at zero or
	/// below, the loop is skipped and the expiry banner loads without any text refresh. A break
	/// caused by destruction or missing data leaves a positive span, so no expiry banner is loaded
	/// in that case.
	/// </summary>
	private IEnumerator Coroutine_RefreshTimer()
	{
		if (periodicChallengeSystem.CurrentPeriodicChallengeData != null)
		{
			var remainingTimeSpan = periodicChallengeSystem.CurrentPeriodicChallengeData.GetRemaningTime();

			while (remainingTimeSpan.TotalSeconds > 0.0f)
			{
				if (objectDestroyed)
				{
					break;
				}

				if (periodicChallengeSystem.CurrentPeriodicChallengeData != null)
				{
					remainingTimeSpan = periodicChallengeSystem.CurrentPeriodicChallengeData.GetRemaningTime();
					RefreshTimer(remainingTimeSpan);
				}
				else
				{
					break;
				}

				yield return null;
			}

			if (remainingTimeSpan.TotalSeconds <= 0.0f)
			{
				DisplayExpiryImage();
			}
		}

		coroutineTimer = null;
	}
	#endregion

	#region Banner
	private void DisplayStartImage()
	{
		var imageURL = cachedPeriodicChallengeActionData.startImageURL;
		LoadImage(imageURL);
	}

	private void DisplayEndImage()
	{
		var imageURL = cachedPeriodicChallengeActionData.endImageURL;
		LoadImage(imageURL);
	}

	private void DisplayExpiryImage()
	{
		var imageURL = cachedPeriodicChallengeActionData.expiryImageURL;
		LoadImage(imageURL);
	}

	/// <summary>
	/// Clearing the texture first brings back the loading overlays. Progress callbacks fill the
	/// loading image, and the result texture swaps the banner in.
	/// </summary>
	private void LoadImage(string imageURL)
	{
		SetBannerTexture(null);

		imageDownloader.LoadTextureFromCacheOrDownload
		(
			imageURL,
			(float progress) =>
			{
				DisplayDownloadBannerProgress(progress);
			})
			.Subscribe(resultTexture => 
			{
				SetBannerTexture(resultTexture);
			});
	}

	/// <summary>
	/// A non-null texture hides both loading images and shows the banner; null does the reverse.
	/// The texture is assigned in either case.
	/// </summary>
	public void SetBannerTexture(Texture texture)
	{
		if(texture != null)
		{
			if(imageBannerLoadingDark != null)
			{
				imageBannerLoadingDark.enabled = false;
			}

			if(imageBannerLoading != null)
			{
				imageBannerLoading.enabled = false;
			}

			if(imageBanner != null)
			{
				imageBanner.enabled = true;
			}
		}
		else
		{
			if(imageBannerLoadingDark != null)
			{
				imageBannerLoadingDark.enabled = true;
			}

			if(imageBannerLoading != null)
			{
				imageBannerLoading.enabled = true;
			}

			if(imageBanner != null)
			{
				imageBanner.enabled = false;
			}
		}

		if(imageBanner!=null)
		{
			imageBanner.texture = texture;
		}
	}

	public void DisplayDownloadBannerProgress(float progress)
	{
		if (imageBannerLoading != null)
		{
			imageBannerLoading.fillAmount = progress;
		}
	}
	#endregion
}
