/*
 * Wraps the IronSource SDK behind observables for loading and showing interstitial and
 * rewarded-video ads. Initialize clones the handler objects from the injected settings, then
 * initializes the SDK and requests a first interstitial. ShowAds picks a stream by id. Each stream
 * subscribes handlers to static IronSourceEvents events, calls the SDK show method, reports an
 * AdsResult from those callbacks, and removes its handlers in Finally. IsAdsPlaying and
 * IsAdsOpened are shared state set by the callbacks, and the rewarded-video timeout coroutine
 * polls IsAdsOpened.
 */
using System;
using System.Collections;
using UnityEngine;
using UniRx;
using Zenject;
using Newtonsoft.Json;
using CodeBureau;

namespace Fentaza.Dreamscapes {
	public class AdsService : IInitializable, IAdsService {
		public static string appKey = "YOUR_IRONSOURCE_APP_KEY";

        [Inject] private GameConfigGetter gameConfigGetter;
        [Inject] private AdsServiceSettings.IronSource ironSourceSettings;
		
		/// <summary>
		/// Set to true when a show starts and back to false by that show's close or failure
		/// callback.
		/// </summary>
		public bool IsAdsPlaying { get; private set; }
		/// <summary>
		/// Only the rewarded-video path uses this: it is reset to false before showing, set to true
		/// by the opened callback, and polled each frame by TimeoutCoroutine.
		/// </summary>
		public bool IsAdsOpened { get; private set; }

		/// <summary>
		/// ShowAds sends an id equal to this value to the interstitial stream, and every other id,
		/// including rewardedAdsId and null, to rewarded video.
		/// </summary>
		private string defaultAdsId = "video";
		private string rewardedAdsId = "rewardedVideo";

		/// <summary>
		/// The handler objects are instantiated before InitAds runs, so they already exist when the
		/// SDK is initialized and the first interstitial load is requested.
		/// </summary>
		public void Initialize() {
			InstantiateAdsHandlers();
			InitAds();
		}

		/// <summary>
		/// Always returns true, so the result does not tell whether init or the load succeeded.
		/// </summary>
		public bool InitAds() {
			IronSource.Agent.init(appKey);
			IronSource.Agent.loadInterstitial();
			IronSource.Agent.setAdaptersDebug(true);
			return true;
		}

        private void InstantiateAdsHandlers()
        {
            GameObject.Instantiate(ironSourceSettings.ironSourceEvents);
            GameObject.Instantiate(ironSourceSettings.ironSourcePauseHandler);
        }

		/// <summary>
		/// A cold observable: each subscription adds a load-failed handler that errors the sequence
		/// and a ready handler that emits once and completes, then asks the SDK to load.
		/// </summary>
		private IObservable<Unit> LoadInterstitialStream() {
			return Observable.Create<Unit>(obs => {
				IronSourceEvents.onInterstitialAdLoadFailedEvent += (err) => {
					obs.OnError(new Exception("error on load interstitial"));
				};

				IronSourceEvents.onInterstitialAdReadyEvent += () => {
					obs.OnNext(Unit.Default);
					obs.OnCompleted();
				};

				IronSource.Agent.loadInterstitial();
				return Disposable.Empty;
			});
		}

		public void LoadInterstitial() {
			// OnErrorRetry resubscribes after each load failure, waiting 5 seconds between
			// attempts and allowing up to 5 retries; every retry calls loadInterstitial again, and
			// the empty lambda is the per-error callback.
			LoadInterstitialStream().OnErrorRetry<Unit, Exception>((err) => {}, 5, TimeSpan.FromSeconds(5f)).Subscribe();
		}

		public IObservable<AdsResult> ShowAds(string adsId)
        {
            if (adsId == defaultAdsId)
                return ShowInterstitialAdsStream();
            else
                return ShowRewardVideoAdsStream();
		}

		/// <summary>
		/// The four handler variables live outside Observable.Create so that the Finally below can
		/// unsubscribe whichever ones were attached, whether the sequence completes, errors or is
		/// disposed.
		/// </summary>
		private IObservable<AdsResult> ShowRewardVideoAdsStream() {
			Action onOpenedDelegate = null;
			Action<IronSourceError> onFailedDelegate = null;
			Action onClosedDelegate = null;
			Action<IronSourcePlacement> onRewardedDelegate = null;

			IDisposable disposableTimeout = null;
			return (Observable.Create<AdsResult>(obs =>
			{
				AdsResult adsResult = new AdsResult();
				// NONE marks a result that no callback has set yet.
				adsResult.AdsShowResult = AdsShowResult.NONE;

                if (IronSource.Agent.isRewardedVideoAvailable())
                {
                    IsAdsPlaying = true;
					IsAdsOpened = false;

					// Opening ends the TimeoutCoroutine loop through IsAdsOpened and disposes the
					// timeout subscription, so an ad that opens late but within the limit is not
					// later reported as a timeout.
					onOpenedDelegate = () =>
                    {
                        IsAdsOpened = true;

                        if (disposableTimeout != null)
                        {
                            disposableTimeout.Dispose();
                            disposableTimeout = null;
                        }
                    };

					onFailedDelegate = (err) => 
					{
						// FAILED is recorded only while adsResult.IsResultShown is false; the
						// error is attached either way, and the sequence ends with OnError, which
						// runs Finally.
						if (!adsResult.IsResultShown)
							adsResult.AdsShowResult = AdsShowResult.FAILED;

						adsResult.Error = new Exception(err.ToString());

						IsAdsPlaying = false;

						if (disposableTimeout != null)
						{
							disposableTimeout.Dispose();
							disposableTimeout = null;
						}

						obs.OnError(adsResult.Error);
					};
					onClosedDelegate = () => 
					{
						if (!adsResult.IsResultShown)
							adsResult.AdsShowResult = AdsShowResult.SKIPPED;

						IsAdsPlaying = false;

						if (disposableTimeout != null)
                        {
							disposableTimeout.Dispose();
							disposableTimeout = null;
						}

                        // The result is emitted one second after the close callback, so an ad
                        // closed at time t reaches subscribers at t + 1 s; completion then runs
                        // Finally.
                        Observable.Create<Unit>(obs2 => {
                            obs2.OnNext(Unit.Default);
                            obs2.OnCompleted();
                            return Disposable.Empty;
                        }).Delay(TimeSpan.FromSeconds(1)).Subscribe(unit => {
                            obs.OnNext(adsResult);
                            obs.OnCompleted();
                        });
					};

					// Sets FINISHED whatever the earlier state was; subscribers see it only when
					// the close handler emits the result.
					onRewardedDelegate = (placement) => 
					{
						adsResult.AdsShowResult = AdsShowResult.FINISHED;
					};

					if (onOpenedDelegate != null)
						IronSourceEvents.onRewardedVideoAdOpenedEvent += onOpenedDelegate;
					if (onFailedDelegate != null)
						IronSourceEvents.onRewardedVideoAdShowFailedEvent += onFailedDelegate;
					if (onClosedDelegate != null)
						IronSourceEvents.onRewardedVideoAdClosedEvent += onClosedDelegate;
					if (onRewardedDelegate != null)
						IronSourceEvents.onRewardedVideoAdRewardedEvent += onRewardedDelegate;

					
                    // TimeoutCoroutine completes once IsAdsOpened is true; if that takes longer
                    // than the configured duration, Timeout raises a TimeoutException that is
                    // forwarded to obs.OnError. The int cast drops any fractional part of the
                    // configured value.
                    disposableTimeout = Observable.FromCoroutine<Unit>(TimeoutCoroutine).Timeout(TimeSpan.FromSeconds((int)gameConfigGetter.GameConfig_Misc_GetTimeOutOperationDuration().Value))
						.Subscribe(unit =>
					{
					}, ex =>
					{
						obs.OnError(ex);
					});

					// The handlers are attached before this call so that callbacks raised during
					// the show are not missed.
					IronSource.Agent.showRewardedVideo();
				}
				else
                {
					// Not-ready is reported through OnNext with Error set, not through OnError, so
					// subscribers have to inspect AdsShowResult.
					adsResult.AdsShowResult = AdsShowResult.NOT_READY;
					adsResult.Error = new Exception("Reward Video Ads Not Ready");

					obs.OnNext(adsResult);
					obs.OnCompleted();
				}

				// Disposing the subscription does not stop a playing ad; it only triggers the
				// Finally cleanup.
				return Disposable.Empty;
			})).Finally(() => {
				if (onOpenedDelegate != null)
					IronSourceEvents.onRewardedVideoAdOpenedEvent -= onOpenedDelegate;
				if (onFailedDelegate != null)
					IronSourceEvents.onRewardedVideoAdShowFailedEvent -= onFailedDelegate;
				if (onClosedDelegate != null)
					IronSourceEvents.onRewardedVideoAdClosedEvent -= onClosedDelegate;
				if (onRewardedDelegate != null)
					IronSourceEvents.onRewardedVideoAdRewardedEvent -= onRewardedDelegate;
			});
		}


		/// <summary>
		/// Yields once per frame until IsAdsOpened becomes true, then emits a single value and
		/// completes.
		/// </summary>
		private IEnumerator TimeoutCoroutine(IObserver<Unit> obs) {
			
			while (!IsAdsOpened) {
                yield return null; 
			}

			obs.OnNext(Unit.Default);
			obs.OnCompleted();
			yield return null;
		}

		/// <summary>
		/// Unlike the rewarded stream, both failure and close emit a result through OnNext and
		/// complete, and each one also requests the next interstitial load.
		/// </summary>
		private IObservable<AdsResult> ShowInterstitialAdsStream() {
			Action<IronSourceError> onFailedDelegate = null;
			Action onClosedDelegate = null;

			return (Observable.Create<AdsResult>(obs =>
			{
				AdsResult adsResult = new AdsResult();

				if (IronSource.Agent.isInterstitialReady())
				{
					IsAdsPlaying = true;

					onFailedDelegate = (err) =>
					{
						adsResult.AdsShowResult = AdsShowResult.FAILED;
						adsResult.Error = new Exception(err.ToString());

						IsAdsPlaying = false;

						LoadInterstitial();
						obs.OnNext(adsResult);
						obs.OnCompleted();
					};

					onClosedDelegate = () =>
					{
						adsResult.AdsShowResult = AdsShowResult.FINISHED;

						IsAdsPlaying = false;

						LoadInterstitial();
						obs.OnNext(adsResult);
						obs.OnCompleted();
					};

					IronSourceEvents.onInterstitialAdShowFailedEvent += onFailedDelegate;
					IronSourceEvents.onInterstitialAdClosedEvent += onClosedDelegate;

					IronSource.Agent.showInterstitial("DefaultInterstitial");
				}
				else
				{
					adsResult.AdsShowResult = AdsShowResult.NOT_READY;
					adsResult.Error = new Exception("Interstitial Ads Not Ready");

					// A load is requested even when no interstitial is ready, so a later call may
					// find one available.
					LoadInterstitial();

					obs.OnNext(adsResult);
					obs.OnCompleted();
				}

				return Disposable.Empty;
			})).Finally(() => {
				if (onFailedDelegate != null)
					IronSourceEvents.onInterstitialAdShowFailedEvent -= onFailedDelegate;
				if (onClosedDelegate != null)
					IronSourceEvents.onInterstitialAdClosedEvent -= onClosedDelegate;
			});
		}

		public bool isInterstitialAdsReady() {
			return IronSource.Agent.isInterstitialReady();
		}

		public bool isRewardedAdsReady() {
			return IronSource.Agent.isRewardedVideoAvailable();
		}

		// Utility function for backward reference
		public IObservable<AdsResult> ShowInterstitialAds() {
			return ShowAds(defaultAdsId);
		}

		// Utility function for backward reference
		public IObservable<AdsResult> ShowRewardedAds() {
			return ShowAds(rewardedAdsId);
		}
	}
}
