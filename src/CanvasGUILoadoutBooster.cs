/*
 * Shows the booster loadout window before a level: its title, goal panels, booster toggles, and
 * the play or retry look. It is opened directly, through the static onGUIOpened delegate that each
 * enabled instance subscribes to, or from loadout data left in book-keeping. Play and close
 * actions from the caller are added to UnityEvents and cleared once invoked. Pressing play gathers
 * the toggled boosters, fires the play signal and loads the loading screen. Any change to booster
 * amounts or unlocks refreshes every toggle.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Pathfinding;
using Spine.Unity;
using Fentaza;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Audio;
using Fentaza.Dreamscapes.GlobalSignal;
using Fentaza.Dreamscapes.Tutorial;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

public class CanvasGUILoadoutBooster : MonoBehaviour, IResetAble {

	[Inject] private DiContainer _container;
	[Inject] private ZenjectSceneLoader _sceneLoader;

	[InjectOptional] private GameplayUIStateManager _gameplayUIStateManager;
	[InjectOptional] private AdsGameplaySystem adsGameplaySystem;
	[Inject] private LocalizationSystem localizationSystem;

	[Inject] private PlayerStateData playerStateData;
	[Inject] private PlayerBoosterData playerBoosterData;
	[Inject] private PlayerBoosterDataMutator playerBoosterDataMutator;
	[Inject] private PlayerPlayMatchThreeSignal playerPlayMatchThreeSignal;
	[Inject] private BookKeepingMatchThreeLoadData bookKeepingMatchThreeLoadData;
	protected LoadoutData loadoutData;
	private TextAsset _levelTextAsset;
	private LevelData _levelData;

	public Text textLevelName;

	[Space(10), Header("Character Image")]
	public SkeletonGraphic characterSpine;
	string hypeAnimationName = "anim_idle_loop";
	string annoyedAnimationName = "anim_sad_start";

	[Space(10), Header("Hard Level")]
	public GameObject normalPanelSet;
	public GameObject hardPanelSet;

	[Space(10), Header("Goal Area")]
	public Transform goalPanelListContainer;

	public GameObject goalPanelPrefab;

	[Space(10), Header("Booster Area")]
	public GUIToggleBooster[] toggleBoosters;
	
	[Space(10)]
	public Text textPlay;
	public Text textTryAgain;
	public GameObject panelLoseHeart;
	
	[Space(10)]
	public UnityEvent eventOnPlayClick;
	public UnityEvent eventOnCloseClick;
    
    /// <summary>
    /// Its signature matches the LevelData overload of Open, which OnEnable subscribes, so calling
    /// OnGUIOpened opens every enabled window.
    /// </summary>
    public static Action<LevelData, UnityAction, UnityAction, bool> onGUIOpened;
	public static Action<BoosterType> onSetBoosterOn;

	CompositeDisposable disposables;

	/// <summary>
	/// Empty for a normal level; the event loadout names its periodic challenge here.
	/// </summary>
	protected virtual string StateId {
		get { return string.Empty; }
	}

	public virtual void Reset() {
		
	}

	void OnEnable() {
		// Subscribing here and removing in OnDisable keeps disabled windows out of the static
		// delegates.
		onGUIOpened += Open;
		onSetBoosterOn += SetBoosterOn;
	}

	void Start() {
		disposables = new CompositeDisposable();
		// The amount and unlock streams of all three boosters each call Refresh, which redraws
		// every toggle.
		playerBoosterData.boosterStripeArea.Subscribe(_ => Refresh()).AddTo(disposables);
		playerBoosterData.boosterStripeAreaUnlocked.Subscribe(_ => Refresh()).AddTo(disposables);
		playerBoosterData.boosterRainbow.Subscribe(_ => Refresh()).AddTo(disposables);
		playerBoosterData.boosterRainbowUnlocked.Subscribe(_ => Refresh()).AddTo(disposables);
		playerBoosterData.boosterDoubleFlying.Subscribe(_ => Refresh()).AddTo(disposables);
		playerBoosterData.boosterDoubleFlyingUnlocked.Subscribe(_ => Refresh()).AddTo(disposables);
	}

	void OnDestroy() {
		// Disposing drops all six subscriptions, so the booster data no longer calls Refresh on
		// this window.
		disposables.Dispose();
	}
	
	void OnDisable() {
		onGUIOpened -= Open;
		onSetBoosterOn -= SetBoosterOn;
	}

	/// <summary>
	/// Unlike the LevelData overload, this leaves the retry labels, character animation and music
	/// as they were.
	/// </summary>
	public void Open(TextAsset levelTextAsset, UnityAction onPlayClicked = null, UnityAction onCloseClicked = null) {
		_levelTextAsset = levelTextAsset;
		_levelData = LevelDataContainer.GetLevelData(levelTextAsset);
		textLevelName.text = localizationSystem.ParseLevelCount("UI-new/loadout/window/title");
		SetupContent(onPlayClicked, onCloseClicked);
	}

	/// <summary>
	/// Opens with the loadout its caller left in BookKeepingMatchThreeLoadData (UIOpenLoadout, the
	/// event footer): its level, actions and retry flag.
	/// </summary>
	public virtual void Open() {
		loadoutData = bookKeepingMatchThreeLoadData.currentLoadoutData;
		LevelContentData content = loadoutData.levelGoalModel.levelContentData;
		// Wraps the stored level content in a new TextAsset named after the level, parses it, and
		// opens through the LevelData overload.
		Open(LevelDataContainer.GetLevelData(new TextAsset(content.levelContent) { name = content.levelName }),
			loadoutData.onPlayClicked, loadoutData.onCloseClicked, loadoutData.retry);
	}

	public void Open(LevelData levelData, UnityAction onPlayClicked = null, UnityAction onCloseClicked = null, bool retry = false) {
		// With the asset cleared, ClickPlayButton sends null level content in the play signal and
		// loads by LevelData.
		_levelTextAsset = null;
		_levelData = levelData;
		textLevelName.text = localizationSystem.ParseLevelCount("UI-new/loadout/window/title");
		// With retry set, the try-again label and lose-heart panel show and the play label hides;
		// without it, the reverse.
		textPlay.gameObject.SetActive(!retry);
		textTryAgain.gameObject.SetActive(retry);
		panelLoseHeart.SetActive(retry);
		if(characterSpine != null) {
			if(retry) {
				// Both animations play once on track 0, without looping.
				characterSpine.AnimationState.SetAnimation(0, annoyedAnimationName, false);
			}
			else {
				characterSpine.AnimationState.SetAnimation(0, hypeAnimationName, false);
			}
		}

		if(retry) {
			AudioControlManager.Instance.bgmManager.TransitionToLoseRetry();
		}

		SetupContent(onPlayClicked, onCloseClicked);
	}

	public void SetBoosterOn(BoosterType boosterType) {
		int len = toggleBoosters.Length;
		for(int i = 0;i < len;i++) {
			// A toggle is switched on only when its type matches and the player holds at least one
			// of that booster; with zero, the call does nothing.
			if(toggleBoosters[i].boosterData.boosterType == boosterType && playerBoosterDataMutator.GetBoosterAmount(toggleBoosters[i].boosterData.boosterType) > 0) {
				toggleBoosters[i].SetActivate(true);
			}
		}
	}
	
	void SetupContent(UnityAction onPlayClicked = null, UnityAction onCloseClicked = null) {
		LoadGoal();

		if(_gameplayUIStateManager != null) {
			// A listener is added on each open, and Close removes it.
			_gameplayUIStateManager.OnBackButtonEvent.AddListener(OnBackButtonPressed);
			_gameplayUIStateManager.currentModal = GameModal.DIALOG_BOOSTER_CHOOSE;
		}

		normalPanelSet.SetActive(!_levelData.IsHardLevel);
		hardPanelSet.SetActive(_levelData.IsHardLevel);

		// Actions build up on the UnityEvents until play or close clears them, so two opens
		// without either leave both sets registered.
		if(onPlayClicked != null) eventOnPlayClick.AddListener(onPlayClicked);
		if(onCloseClicked != null) eventOnCloseClick.AddListener(onCloseClicked);
	}

	void LoadGoal() {
		List<Goal> goals = _levelData.GetGoals();
		int goalLen = goals.Count;

		// Old panels are destroyed first, so a reopen shows only this level's goals.
		goalPanelListContainer.DestroyChildren();
		for(int i = 0; i < goalLen; i++) {
			GUIPanelGoalIntro panelGoalIntro = _container.InstantiatePrefab(goalPanelPrefab).GetComponent<GUIPanelGoalIntro>();
			// Passing false makes the panel take the container's layout instead of keeping its
			// world position.
			panelGoalIntro.transform.SetParent(goalPanelListContainer, false);
			panelGoalIntro.SetGoal(goals[i]);
		}
	}

	public void ClickPlayButton() {
		// Presses are ignored while a scene loads, so a second tap cannot fire the signal or start
		// a load twice.
		if(SceneLoaderWrapper.isLoading) return;

		if(eventOnPlayClick != null) {
			eventOnPlayClick.Invoke();
			// The actions run once and are cleared, so the next open starts with only its own.
			eventOnPlayClick.RemoveAllListeners();
		}

		List<BoosterData> selectedBoosters = new List<BoosterData>();
		int BoosterLen = toggleBoosters.Length;
		for(int i = 0;i < BoosterLen;i++) {
			// A booster counts as selected when its Toggle is on, in the order of toggleBoosters.
			if(toggleBoosters[i].GetComponent<Toggle>().isOn) {
				selectedBoosters.Add(toggleBoosters[i].boosterData);
			}
		}
		// Level content is sent only when the window was opened from a TextAsset. StateId is empty
		// unless a subclass overrides it.
		playerPlayMatchThreeSignal.Fire(_levelTextAsset != null ? new LevelContentData(_levelTextAsset.name, _levelTextAsset.text) : null, selectedBoosters, StateId);
		// _levelData wins. The TextAsset Open sets both fields, so the asset branch runs only if
		// GetLevelData gave null.
		// The loadout's target scene (07 for an event level); a retry opened without loadout data replays the scene it
		// was opened in.
		string targetScene = loadoutData != null ? loadoutData.targetScene : UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		if(_levelData != null) {
			SceneLoaderWrapper.LoadLoadingScreen(_sceneLoader, _levelData, selectedBoosters, targetScene);
		}
		else if(_levelTextAsset != null) {
			SceneLoaderWrapper.LoadLoadingScreen(_sceneLoader, _levelTextAsset, selectedBoosters);
		}
	}

	public void Refresh() {
		int len = toggleBoosters.Length;
		for(int i = 0;i < len;i++) {
			toggleBoosters[i].Refresh();
		}
	}

	public void Close() {
		if(_gameplayUIStateManager != null) {
			_gameplayUIStateManager.OnBackButtonEvent.RemoveListener(OnBackButtonPressed);
			_gameplayUIStateManager.currentModal = GameModal.NONE;
		}
		// Close actions run once and are then cleared; any play actions stay registered.
		eventOnCloseClick.Invoke();
		eventOnCloseClick.RemoveAllListeners();
	}

	void OnBackButtonPressed() {
		Close();
	}

	public static void OnGUIOpened(LevelData levelData, UnityAction onPlayClicked = null, UnityAction onCloseClicked = null, bool retry = false) {
		// With no window subscribed the delegate is null and the call does nothing.
		if(onGUIOpened != null) onGUIOpened(levelData, onPlayClicked, onCloseClicked, retry);
	}

	public static void OnSetBoosterOn(BoosterType boosterType) {
		if(onSetBoosterOn != null) onSetBoosterOn(boosterType);
	}
}
