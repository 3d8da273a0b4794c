/*
 * Awake caches the window's UIWindowBehaviour, and OnEnable hooks the two buttons and Refresh to
 * the window becoming active. Refresh fills the local side at once, then asks PlayerDataResolver
 * for the cloud data and starts a coroutine that waits for it to land in BookKeepingLoadData.
 * Either button acts and then calls Close, which stops that wait and pops the UI state.
 */
using System.Collections;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The cloud-save conflict window (EnumState.Cloud_Save_Synchronization): this device's progress beside the progress
/// saved in the cloud, which PlayerDataResolver fetches into BookKeepingLoadData when the window shows. Keeping this
/// device's progress saves it over the cloud's; loading the cloud's replaces this device's. Either closes the window.
/// </summary>
public class CloudSaveSynchronizationWindowViewController : MonoBehaviour
{
  private const string LevelTerm = "UI-new/cloud-save/window/level";

  [Inject]
  private UIEvent uiEvent;
  [Inject]
  private PlayerDataResolver playerDataResolver;
  [Inject]
  private BookKeepingLoadData bookKeepingLoadData;
  [Inject]
  private PlayerDataManager playerDataManager;
  [Inject]
  private ICloudSaveService cloudSaveService;
  [Inject]
  private PeriodicChallengeSystem periodicChallengeSystem;
  [Inject]
  private LocalizationSystem localizationSystem;

  public Text textLocalLevel;
  public Text textLocalCoin;
  public Text textCloudLevel;
  public Text textCloudCoin;
  public Button buttonKeepLocal;
  public Button buttonLoadCloud;

  private UIWindowBehaviour windowBehaviour;

  private void Awake()
  {
    // This runs before OnEnable, which subscribes through this reference, so the object must carry
    // a UIWindowBehaviour.
    windowBehaviour = GetComponent<UIWindowBehaviour>();
  }

  private void OnEnable()
  {
    buttonKeepLocal.onClick.AddListener(HandleOnButtonKeepLocalClicked);
    buttonLoadCloud.onClick.AddListener(HandleOnButtonLoadCloudClicked);
    windowBehaviour.OnWindowActive_Evt += Refresh;
  }

  private void OnDisable()
  {
    buttonKeepLocal.onClick.RemoveListener(HandleOnButtonKeepLocalClicked);
    buttonLoadCloud.onClick.RemoveListener(HandleOnButtonLoadCloudClicked);
    windowBehaviour.OnWindowActive_Evt -= Refresh;
  }

  /// <summary>
  /// The cloud side stays empty, and cannot be loaded, until the cloud data has arrived.
  /// </summary>
  private void Refresh()
  {
    ShowProgress(playerDataManager.LoadLocalPlayerDataObject(), textLocalLevel, textLocalCoin);
    textCloudLevel.text = textCloudCoin.text = string.Empty;
    buttonLoadCloud.interactable = false;
    // Clearing this first makes the wait below hold for a fresh fetch, not for data left from an
    // earlier showing.
    bookKeepingLoadData.cloudPlayerData = null;
    playerDataResolver.ResolvePlayerData();
    StartCoroutine(ShowCloudProgress());
  }

  private IEnumerator ShowCloudProgress()
  {
    // Checked every frame with no timeout; only Close's StopAllCoroutines ends a wait whose data
    // never arrives.
    yield return new WaitUntil(() => bookKeepingLoadData.cloudPlayerData != null);
    ShowProgress(bookKeepingLoadData.cloudPlayerData, textCloudLevel, textCloudCoin);
    buttonLoadCloud.interactable = true;
  }

  private void ShowProgress(PlayerData playerData, Text textLevel, Text textCoin)
  {
    textLevel.text = localizationSystem.ParseFriendLevelCount(LevelTerm, playerData.playerStateData.level.Value.ToString());
    textCoin.text = playerData.playerStateData.coin.Value.ToString();
  }

  private void HandleOnButtonKeepLocalClicked()
  {
    // The save finishes through callbacks after the window has closed, and they only log the
    // outcome.
    cloudSaveService.SaveToCloud(
      result => Debug.Log("Save To Cloud Done"),
      error => Debug.Log("Save To Cloud Error : " + error.error.ErrorMessage),
      invalid => Debug.Log("Save To Cloud Error : " + invalid.cloudSaveInvalidReason));
    Close();
  }

  private void HandleOnButtonLoadCloudClicked()
  {
    // cloudPlayerData is non-null here, because the button turns interactable only after the cloud
    // data has arrived.
    CloudSaveDataHelper.LoadPlayerDataFromCloud(bookKeepingLoadData.cloudPlayerData, playerDataManager, periodicChallengeSystem);
    Close();
  }

  private void Close()
  {
    // Stops a pending wait, so it cannot fill the cloud texts after the window is popped.
    StopAllCoroutines();
    uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState);
  }
}
