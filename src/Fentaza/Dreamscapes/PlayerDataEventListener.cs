/*
 * Turns changes to the injected player data, and a set of game signals, into save calls.
 * Initialize subscribes to reactive fields on the state, booster, audio, analytics, tutorial and
 * IAP data, and each field calls its own save on PlayerDataManager. It also hooks scene loads and
 * several signals, which send full saves through the save queue or push to the cloud. The isInited
 * flag is set only after all hooks exist, so anything emitted while subscribing saves nothing.
 * Dispose removes the same hooks again.
 */
using UniRx;
using Zenject;

namespace Fentaza.Dreamscapes {
	public class PlayerDataEventListener : IInitializable, System.IDisposable {
		[Inject]
		PlayerDataManager playerDataManager;
		[Inject]
		PlayerDataSaveQueueManager playerDataSaveQueueManager;
		[Inject]
		PlayerStateData playerStateData;
		[Inject]
		PlayerBoosterData playerBoosterData;
		[Inject]
		PlayerAudioSettingData playerAudioSettingData;
		[Inject]
		PlayerAnalyticsData playerAnalyticsData;
		[Inject]
		PlayerIAPData playerIapData;
		[Inject]
		PlayerTutorialData playerTutorialData;
		[Inject]
		IAPSuccessSignal iapSuccessSignal;
		[Inject]
		GlobalSignal.QuestFinishedSignal questFinishSignal;
		[Inject]
		EnvironmentSignal.ChangeDecorationSignal changeDecorationSignal;
        [Inject]
        ICloudSaveService cloudSaveService;
        [Inject]
        GlobalSignal.OnApplicationPauseSignal onApplicationPauseSignal;
        [Inject]
        GlobalSignal.GetRewardSignal rewardSignal;
        [Inject]
        GlobalSignal.EncounterIAPSignal encounterIAPSignal;

        /// <summary>
        /// Gates the reactive handlers and SavePlayerData, but not SaveToCloud. It becomes true
        /// only on the last step of Initialize.
        /// </summary>
        bool isInited = false;
		/// <summary>
		/// Holds every reactive subscription made by the Init methods, so that one Clear in Dispose
		/// can end them all.
		/// </summary>
		CompositeDisposable disposables;

		public PlayerDataEventListener() { }

		public void Initialize() {
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
			iapSuccessSignal.Listen(HandleIAPSuccessSignal);
			questFinishSignal.Listen(SavePlayerData);
			changeDecorationSignal.Listen(SavePlayerData);
            // A reward triggers both a cloud save and a queued local save, as two separate
            // listeners on the same signal.
            rewardSignal.Listen(SaveToCloud);
            rewardSignal.Listen(SavePlayerData);
            encounterIAPSignal.Listen(SaveToCloud);

			// This must be created before the Init calls below, because each subscription is added
			// to it.
			disposables = new CompositeDisposable();
			InitPlayerStateDataEvent();
			InitPlayerBoosterDataEvent();
			InitPlayerAudioDataEvent();
			InitPlayerAnalyticsDataEvent();
			InitPlayerTutorialDataEvent();
			InitPlayerIapDataEvent();
            onApplicationPauseSignal.Listen(HandleApplicationPauseSignal);

            // Set last. Until now, any value a subscription emitted while being set up was ignored
            // rather than saved.
            isInited = true;
		}

		public void Dispose() {
			UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
			questFinishSignal.Unlisten(SavePlayerData);
			iapSuccessSignal.Unlisten(HandleIAPSuccessSignal);
			changeDecorationSignal.Unlisten(SavePlayerData);
            rewardSignal.Unlisten(SaveToCloud);
            rewardSignal.Unlisten(SavePlayerData);
            encounterIAPSignal.Unlisten(SaveToCloud);
			// Clearing disposes every subscription added by the Init methods.
			disposables.Clear();
            onApplicationPauseSignal.Unlisten(HandleApplicationPauseSignal);
		}

		void InitPlayerStateDataEvent() {
			// Each state field saves only its own slice of data and then refreshes the metadata.
			// For example, a coin change runs SavePlayerCoinData and then
			// RefreshAndSavePlayerMetaData.
			playerStateData.life.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SavePlayerLifeData();
					playerDataManager.RefreshAndSavePlayerMetaData();
				}
			}).AddTo(disposables);
			playerStateData.lifeLastChanged.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SavePlayerLastLifeAddedData();
					playerDataManager.RefreshAndSavePlayerMetaData();
				}
			}).AddTo(disposables);
			playerStateData.coin.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SavePlayerCoinData();
					playerDataManager.RefreshAndSavePlayerMetaData();
				}
			}).AddTo(disposables);
			playerStateData.playerEverPlayOn.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SaveEverPlayOnData();
					playerDataManager.RefreshAndSavePlayerMetaData();
				}
			}).AddTo(disposables);
			playerStateData.currentLanguage.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SaveCurrentLanguage();
					playerDataManager.RefreshAndSavePlayerMetaData();
				}
			}).AddTo(disposables);
		}

		void InitPlayerBoosterDataEvent() {
			// The three boosters map to numbered saves in order: the stripe area to 1, the rainbow
			// to 2 and double flying to 3.
			playerBoosterData.shovel.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SavePlayerShovelData();
					playerDataManager.RefreshAndSavePlayerMetaData();
				}
			}).AddTo(disposables);
			playerBoosterData.boosterStripeArea.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SavePlayerBooster1Data();
					playerDataManager.RefreshAndSavePlayerMetaData();
				}
			}).AddTo(disposables);
			playerBoosterData.boosterRainbow.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SavePlayerBooster2Data();
					playerDataManager.RefreshAndSavePlayerMetaData();
				}
			}).AddTo(disposables);
			playerBoosterData.boosterDoubleFlying.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SavePlayerBooster3Data();
					playerDataManager.RefreshAndSavePlayerMetaData();
				}
			}).AddTo(disposables);
		}

		void InitPlayerAudioDataEvent() {
			playerAudioSettingData.isMusicOn.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SavePlayerBGMData();
					playerDataManager.RefreshAndSavePlayerMetaData();
				}
			}).AddTo(disposables);
			playerAudioSettingData.isSfxOn.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SavePlayerSFXData();
					playerDataManager.RefreshAndSavePlayerMetaData();
				}
			}).AddTo(disposables);
		}

		void InitPlayerAnalyticsDataEvent() {
			// Analytics, tutorial and IAP changes save their own field only and skip the metadata
			// refresh.
			playerAnalyticsData.sessionCount.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SaveSessionCountData();
				}
			}).AddTo(disposables);
			playerAnalyticsData.lastPlayDate.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SaveLastPlayDateData();
				}
			}).AddTo(disposables);
		}

		void InitPlayerTutorialDataEvent() {
			// This fires only when entries are added or removed. Replacing a key in place leaves
			// the count unchanged and triggers no save.
			playerTutorialData.tutorialDoneKeys.ObserveCountChanged().Subscribe(a => {
				if (isInited) {
					playerDataManager.SavePlayerTutorialData();
				}
			}).AddTo(disposables);
		}

		void InitPlayerIapDataEvent() {
			playerIapData.playerIAPType.Subscribe(obj => {
				if (isInited) {
					playerDataManager.SavePlayerIAPType();
				}
			}).AddTo(disposables);
		}

		void SavePlayerData() {
			if (isInited) {
				// Full saves go through the queue manager under the "PlayerData" key instead of
				// calling the manager directly.
				playerDataSaveQueueManager.CallSaveAction("PlayerData", playerDataManager.SavePlayerData);
			}
		}

		/// <summary>
		/// Every scene load saves, whatever the scene or the load mode.
		/// </summary>
		void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode loadSceneMode) {
			SavePlayerData();
		}

		/// <summary>
		/// The prize data is not used here. The purchase is saved locally first, then to the cloud.
		/// </summary>
		void HandleIAPSuccessSignal(IAPPrizeData iapPrizeData) {
            SavePlayerData();
            SaveToCloud();
		}

        /// <summary>
        /// The isPause value is ignored, so the cloud save runs on both pause and resume.
        /// </summary>
        void HandleApplicationPauseSignal(bool isPause)
        {
            SaveToCloud();
        }

        /// <summary>
        /// The three callbacks handle success, an error with a message, and an invalid-save reason.
        /// All three only log.
        /// </summary>
        void SaveToCloud()
        {
            cloudSaveService.SaveToCloud(obj =>
            {
                UnityEngine.Debug.Log("Save To Cloud Done");
            }, obj =>
            {
                UnityEngine.Debug.Log("Save To Cloud Error : " + obj.error.ErrorMessage);
            }, obj =>
            {
                UnityEngine.Debug.Log("Save To Cloud Error : " + obj.cloudSaveInvalidReason);
            });
        }
	}
}
