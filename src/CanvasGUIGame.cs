/*
 * Runs the in-game match-three HUD: level number, an animated rule-limit counter, goal panels, the
 * hammer (shovel) toggle with its count, the settings menu and the collected-coin panel after a
 * win. Start builds the goal panels and binds reactive data, toggles and signals; OnDestroy
 * releases the same bindings, so the two must stay paired. Turning the hammer on with no shovels
 * reverts the toggle, pauses the game and opens the not-enough-booster panel, whose close callback
 * pops the state and unpauses. The back button switches the shared current modal between NONE and
 * DIALOG_SURRENDER.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using UniRx;
using Fentaza.Dreamscapes;
using MatchThreeSignal = Fentaza.Dreamscapes.MatchThreeSignal;
using UI = Fentaza.Dreamscapes.UI;

public class CanvasGUIGame : MonoBehaviour, IResetAble {
    [Inject] private DiContainer _container;
    [Inject] private UI.UIEvent _uiEvent;
    [Inject] private GameController _gameController;
    [Inject] private PlayerInputController _playerInputController;
    [Inject] private GameplayTutorialManager _gameplayTutorialManager;
    [Inject] private LevelData _levelData;
    [Inject] private GameRule _gameRule;
    [Inject] private GameEconomyConfig gameEconomyConfig;
    [Inject] private Fentaza.Dreamscapes.GameplayUIStateManager _gameplayUIStateManager;
    [Inject] private Hammer _hammer;
    [Inject] private MatchThreeSetting _matchThreeSetting;
    [Inject] private PlayerMoveSignal _playerMoveSignal;
    [Inject] private MatchThreeSignal.HammerSuggestionSignal _hammerSuggestionSignal;

    [Inject] private RuleLimitChanged _ruleLimitChangedSignal;
    [Inject] private GameStateBeforeSignal _gameStateBeforeSignal;

    [Inject] private QuitSystem _quitSystem;

    [Inject] PlayerStateData playerStateData;
    [Inject] PlayerBoosterData playerBoosterData;
    [Inject] BookKeepingMatchThreeData bookKeepingMatchThreeData;

    /// <summary>
    /// Resolved from the container on every access rather than cached.
    /// </summary>
    private CanvasGUITutorial _canvasTutorial {
        get { return _container.Resolve<CanvasGUITutorial>(); }
    }

    private GUIPanelNotEnoughBooster _panelNotEnoughBooster {
        get { return _container.Resolve<GUIPanelNotEnoughBooster>(); }
    }

    /// <summary>
    /// UniRx subscriptions made in Start, all disposed in OnDestroy.
    /// </summary>
    CompositeDisposable disposables;

    #region Variables
    /// <summary>
    /// Running counter animation, kept so a newer change can stop it before starting another.
    /// </summary>
    Coroutine coroutineRuleLimit;
    #endregion

    #region UI References
    /// <summary>
    /// panelGoals holds one panel per goal progress in creation order; InitGoalProgress fills it
    /// and GetPanelGoal searches it.
    /// </summary>
    [Header("Left Game Panel")]
    List<GUIPanelGoal> panelGoals;
    public Text textLevel;
    public Image imageRuleType;
    public Text textRuleLimit;
    public Transform goalListParent;
    public GameObject goalPanelPrefab;

    [Header("Hammer")]
    public Toggle toggleHammer;
    public GameObject toggleHammerObjectUnlocked;
    public GameObject toggleHammerObjectLocked;
    public BoosterData shovelBoosterData;
    public Text textHammerAmount;
    public Image plusHammerIcon;
    public GameObject toggleHammerGlow;
    public Animator hammerSuggestion;

    [Header("After Game")]
    public GameObject panelCollectedCoin;
    public Text textCollectedCoin;

    [Header("Settings")]
    public Toggle toggleSettings;
    public Button tutorialButton;
    public Animator settingAnimator;
    #endregion

    public void Reset() {
    }

    void Awake() {
        // Created in Awake so it exists before Start fills it or GetPanelGoal reads it.
        panelGoals = new List<GUIPanelGoal>();
    }

    void Start() {
        textLevel.text = playerStateData.level.Value.ToString();

        // With (0, 0) the loop is skipped and the text is set straight to the current progress
        // string.
        RefreshRuleLimit(0f, 0f);
        InitGoalProgress();
        RefreshToggleHammer();
        RefreshHammerCount();

        // The tutorial button shows only when the level has entity-specific tutorial data.
        if (_gameplayTutorialManager.entitySpecficTutorialDataList.Count > 0) {
            tutorialButton.gameObject.SetActive(true);
        }else{
            tutorialButton.gameObject.SetActive(false);
        }

        // Bind value reference
        disposables = new CompositeDisposable();
        bookKeepingMatchThreeData.collectedCoinText.SubscribeToText(textCollectedCoin).AddTo(disposables);
        // Refreshes the hammer counter on each change of the shovel value.
        playerBoosterData.shovel.Subscribe(obj =>
        {
            RefreshHammerCount();
        }).AddTo(disposables);

        // Bind toggle setting
        toggleSettings.onValueChanged.AddListener(OnToggleSetting);

        // Bind toggle hammer
        toggleHammer.onValueChanged.AddListener(OnToggleHammer);

        // Bind signal
        _playerMoveSignal.Listen(OnPlayerMove);
        _ruleLimitChangedSignal.Listen(RefreshRuleLimit);
        _gameStateBeforeSignal.Listen(OnGameStateBeforeChanged);

        // Bind back button family event
        _gameplayUIStateManager.OnBackButtonEvent.AddListener(OnBackButtonPressed);

        // Bind observables
        _hammer.hammerReady.SubscribeToInteractable(toggleHammer);

        _hammerSuggestionSignal.Listen(OnHammerSuggested);
    }

    void OnDestroy() {
        // Every listener added in Start is removed here, so signals stop calling into this
        // destroyed object.
        disposables.Dispose();

        toggleSettings.onValueChanged.RemoveListener(OnToggleSetting);
        toggleHammer.onValueChanged.RemoveListener(OnToggleHammer);
        _playerMoveSignal.Unlisten(OnPlayerMove);
        _ruleLimitChangedSignal.Unlisten(RefreshRuleLimit);
        _gameStateBeforeSignal.Unlisten(OnGameStateBeforeChanged);
        _gameplayUIStateManager.OnBackButtonEvent.RemoveListener(OnBackButtonPressed);

        _hammerSuggestionSignal.Unlisten(OnHammerSuggested);
    }

    private void OnHammerSuggested(bool suggested) {
        // Enabling the Animator plays the suggestion animation; disabling it freezes it.
        hammerSuggestion.enabled = suggested;
    }

    public void RefreshToggleHammer() {
        bool hammerUnlocked = playerBoosterData.shovelUnlocked.Value;
        toggleHammer.gameObject.SetActive(hammerUnlocked);
        toggleHammerObjectUnlocked.SetActive(hammerUnlocked);
        toggleHammerObjectLocked.SetActive(!hammerUnlocked);
    }

    /// <summary>
    /// Stops any running animation first, so only one coroutine writes the text.
    /// </summary>
    private void RefreshRuleLimit(float ruleLimit, float prevRuleLimit) {
        if (coroutineRuleLimit != null) {
            StopCoroutine(coroutineRuleLimit);
        }

        coroutineRuleLimit = StartCoroutine(Coroutine_RefreshRuleLimit(ruleLimit, prevRuleLimit));
    }

    /// <summary>
    /// Steps from prevRuleLimit toward the target by at most ruleLimitMoveSpeed per step, waiting
    /// ruleLimitDelay between steps: prev 10, target 7, speed 1 shows 9, 8, 7 and then stops. The
    /// loop ends within 0.1 of the target, so the speed must be positive when the values differ.
    /// </summary>
    private IEnumerator Coroutine_RefreshRuleLimit(float targetRuleLimit, float prevRuleLimit) {
        float currentRule = prevRuleLimit;
        var waitRuleDelay = new WaitForSeconds(_matchThreeSetting.ruleLimitDelay);
        while (System.Math.Abs(targetRuleLimit - currentRule) > 0.1f) {
            currentRule = Mathf.MoveTowards(currentRule, targetRuleLimit, _matchThreeSetting.ruleLimitMoveSpeed);

            if (currentRule > targetRuleLimit) {
                currentRule = targetRuleLimit;
            }

            textRuleLimit.text = _gameRule.GetCurrentProgressString(currentRule);

            yield return waitRuleDelay;
        }

        // The final text comes from the rule's own current progress string, not from the animated
        // value.
        textRuleLimit.text = _gameRule.currentProgressString;
        coroutineRuleLimit = null;
    }

    private void InitGoalProgress() {
        // Panels are instantiated through the container so their injections resolve, and are kept
        // in the same order as goalProgresses.
        for (int i = 0, len = bookKeepingMatchThreeData.goalProgresses.Count; i < len; i++) {
            var prefabPanelGoal = _container.InstantiatePrefab(goalPanelPrefab, goalListParent);
            var panelGoal = prefabPanelGoal.GetComponent<GUIPanelGoal>();
            panelGoal.SetGoalProgress(bookKeepingMatchThreeData.goalProgresses[i]);
            panelGoals.Add(panelGoal);
        }
    }

    private void OnPlayerMove(bool useTurn) {
        // Any player move turns the hammer toggle off; useTurn is ignored.
        SetToggleHammer(false);
    }

    private void OnGameStateBeforeChanged(GameState prevGameState, GameState newGameState) {
        // When the game leaves ON_SUCCESS, every goal panel except the coin panel is hidden and
        // the coin panel is shown.
        if (prevGameState == GameState.ON_SUCCESS) {
            for (int i = 0, len = goalListParent.childCount; i < len; i++) {
                if (goalListParent.GetChild(i).gameObject != panelCollectedCoin) {
                    goalListParent.GetChild(i).gameObject.SetActive(false);
                }
            }

            panelCollectedCoin.gameObject.SetActive(true);
        }
    }

    #region Public Functions
    /// <summary>
    /// Handles the hammer toggle: on with shovels shows the glow, on with none opens the not-enough
    /// panel, off hides the glow.
    /// </summary>
    private void OnToggleHammer(bool isOn) {
        if (isOn) {
            if ((int)playerBoosterData.shovel.Value == 0) {
                // Setting isOn to false raises this handler again with false, which hides the glow
                // too.
                toggleHammer.isOn = false;
                if (toggleHammerGlow != null) {
                    toggleHammerGlow.SetActive(false);
                }
                // The game stays paused while the panel is open; the panel's callback pops the
                // MoreHammer state and unpauses.
                _gameController.PauseGame();
                _uiEvent.TriggerChangeActiveState(UI.EnumButtonBehavior.PushState, UI.EnumState.MoreHammer, new UI.ModalStruct());
                _panelNotEnoughBooster.SetBooster(shovelBoosterData, false, ()=>{
                    _uiEvent.TriggerChangeActiveState(UI.EnumButtonBehavior.PopState, UI.EnumState.None, new UI.ModalStruct());
                    _gameController.UnPauseGame();
                });
            }else{
                if (toggleHammerGlow != null) {
                    toggleHammerGlow.SetActive(true);
                }
            }
        }else{
            if (toggleHammerGlow != null) {
                toggleHammerGlow.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A positive count shows the number; zero hides it and shows the plus icon.
    /// </summary>
    private void RefreshHammerCount() {
        if((int)playerBoosterData.shovel.Value > 0){
            textHammerAmount.gameObject.SetActive(true);
            plusHammerIcon.gameObject.SetActive(false); 

            textHammerAmount.text = playerBoosterData.shovel.Value.ToString();
        }else{
            textHammerAmount.text = playerBoosterData.shovel.Value.ToString();
            textHammerAmount.gameObject.SetActive(false);
            plusHammerIcon.gameObject.SetActive(true);
        }
    }

    private void OnBackButtonPressed()
    {
        // The back button moves NONE to DIALOG_SURRENDER and back; any other open modal ignores
        // it.
        switch (_gameplayUIStateManager.currentModal)
        {
            case GameModal.NONE:
                Debug.Log("TODO replace pause with surrender modal");
                _gameplayUIStateManager.currentModal = GameModal.DIALOG_SURRENDER;
                break;
            case GameModal.DIALOG_SURRENDER:
                _gameplayUIStateManager.currentModal = GameModal.NONE;
                break;
            default:
                break;
        }
    }

    public void QuitGame() {
        _quitSystem.TryToQuit();
    }

    public void SetToggleHammer(bool check) {
        toggleHammer.isOn = check;
    }

    public void SetToggleHammerInteractable(bool interactable) {
        toggleHammer.interactable = interactable;
    }

    /// <summary>
    /// Switches hammer input mode and marks DIALOG_HAMMER only when no modal is open; a false check
    /// does not reset the modal.
    /// </summary>
    public void DoToggleHammer(bool check) {
        _playerInputController.SetOnHammer(check);

        if(_gameplayUIStateManager.currentModal.Equals(GameModal.NONE))
        {
            _gameplayUIStateManager.currentModal = GameModal.DIALOG_HAMMER;
        }
    }

    public void ToggleSettings() {
        // Flipping isOn raises OnToggleSetting, which plays the enter or exit animation.
        toggleSettings.isOn = !toggleSettings.isOn;
    }

    public void OnToggleSetting(bool value) {
        if (value) {
            settingAnimator.SetTrigger("Trigger-Enter");
        }
        else {
            settingAnimator.SetTrigger("Trigger-Exit");
        }
    }

    public void ShowTutorial() {
        // How-to-play is pushed only while the level has not been won.
        if (!bookKeepingMatchThreeData.Win) {
            _uiEvent.TriggerChangeActiveState(UI.EnumButtonBehavior.PushState, UI.EnumState.MatchThree_HowToPlay, new UI.ModalStruct());
        }
    }

    /// <summary>
    /// Linear search by the goal's target asset; returns null when no panel matches.
    /// </summary>
    public GUIPanelGoal GetPanelGoal(AbstractAssetData enData) {
        for (int i = 0, len = panelGoals.Count; i < len; i++) {
            if (panelGoals[i].goalProgress.goal.dataTarget.Equals(enData))
                return panelGoals[i];
        }

        return null;
    }
    #endregion
}
