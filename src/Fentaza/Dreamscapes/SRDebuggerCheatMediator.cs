using UnityEngine;
using Zenject;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// What the debug panel's cheats (SROptions) do: the component of the cheat prefab that App-Dev-Setup
    /// makes through the project container and keeps across scene loads. Instance is null until then.
    /// </summary>
    public class SRDebuggerCheatMediator : MonoBehaviour
    {
        public static SRDebuggerCheatMediator Instance { get; private set; }

        [Inject] private PlayerStateDataMutator playerStateDataMutator;
        [Inject] private PlayerDataManager playerDataManager;
        [Inject] private LifeSystem lifeSystem;
        [Inject] private ICloudSaveService cloudSaveService;
        [Inject] private LocalNotificationService localNotificationService;
        [Inject] private AdsMainMenuSystem adsMainMenuSystem;

        public GameObject fpsCounter;

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        // Each change is saved at once, so it holds whatever the tester does next.
        public void SetLevel(int level)
        {
            playerStateDataMutator.SetLevel(level);
            playerDataManager.SavePlayerData();
        }

        public void AddCoinMethod(int amount)
        {
            playerStateDataMutator.AddCoin(amount);
            playerDataManager.SavePlayerData();
        }

        public void AddLifeMethod(int amount)
        {
            lifeSystem.IncreaseLife(amount);
            playerDataManager.SavePlayerData();
        }

        public void AddDustMethod(int amount)
        {
            playerStateDataMutator.AddStar(amount);
            playerDataManager.SavePlayerData();
        }

        public void ToggleFPSCounter()
        {
            if (fpsCounter != null) fpsCounter.SetActive(!fpsCounter.activeSelf);
        }

        public void SaveToCloud()
        {
            playerDataManager.SavePlayerData();
            cloudSaveService.SaveToCloud(
                result => Debug.Log("[Cheat] Save To Cloud Done"),
                error => Debug.Log("[Cheat] Save To Cloud Error : " + error.error.ErrorMessage),
                invalid => Debug.Log("[Cheat] Save To Cloud Error : " + invalid.cloudSaveInvalidReason));
        }

        public void PushAllNotifications()
        {
            localNotificationService.LocalNotification_PushOnDisposeNotifications();
        }

        public void ClearNotifications()
        {
            localNotificationService.LocalNotification_CancelAllNotifications();
        }

        public void ReviveRewardAdsWidget()
        {
            adsMainMenuSystem.ReEnableRewardWidgetAds();
        }

        /// <summary>
        /// The first call makes the analytics panel (shown); later calls hide and show it.
        /// </summary>
        public void ToggleCanvasAnalytics()
        {
            if (CanvasAnalytics.Instance == null)
            {
                CanvasAnalytics.Create();
                return;
            }

            GameObject panel = CanvasAnalytics.Instance.gameObject;
            panel.SetActive(!panel.activeSelf);
        }
    }
}
