/*
 * The in-game HUD for a match-three level: it shows the level name, the rule type and remaining
 * limit, one goal panel per goal, and a hammer toggle with the player's shovel count. Zenject
 * fills the fields marked for injection. Start then builds the UI once and registers handlers on
 * game signals, UnityEvents and UniRx streams, and OnDestroy removes the signal and event handlers
 * again. When the hammer is switched on with no shovels left, the toggle is set back to off, the
 * game pauses and the not-enough-booster panel opens; closing that panel unpauses. When a success
 * state arrives, the goal list is swapped for the collected-coin panel.
 */
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CanvasGame : MonoBehaviour
{
    /// <summary>
    /// Goal panels are created through this container so that Zenject injects their own fields.
    /// </summary>
    [Inject] private DiContainer      _container;
    [Inject] private GameController   _gameController;
    [Inject] private PlayerInputController _playerInputController;
    [Inject] private LevelData        _levelData;
    [Inject] private GameRule         _gameRule;
    [Inject] private CanvasLoadoutBooster _canvasLoadoutBooster;
    [Inject] private GameConfigGetter gameConfigGetter;
    [Inject] private GameplayUIStateManager _gameplayUIStateManager;
    [Inject] private Hammer           _hammer;

    [Inject] PlayerMoveSignal _playerMoveSignal;
    [Inject] RuleLimitChanged _ruleLimitChangedSignal;
    [Inject] GameStateSignal _gameStateAfterSignal;

    [Inject] private PlayerBoosterData playerBoosterData;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;

    /// <summary>
    /// Holds one PanelGoal per entry of goalProgresses, in the same order. Awake creates it and
    /// InitGoalProgress fills it during Start, and GetPanelGoal searches it.
    /// </summary>
    private List<PanelGoal> panelGoals;

    public Text     textLevel;
    public Text     textRuleType;
    public Text     textRuleLimit;
    public Transform    goalListParent;
    public GameObject   goalPanelPrefab;

    public Canvas       canvasPauseGame;
    
    [Header("Hammer")]
    public Toggle       toggleHammer;
    public Sprite       shovelSprite;
    public Text         textHammerAmount;

    [Header("After Game")]
    public Text         textCollectedCoin;
    public GameObject   panelCollectedCoin;

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, and it wires the
    /// fields from fixed child paths. If a path is missing, Find returns null and the GetComponent
    /// call on that null throws.
    /// </summary>
    void Reset()
    {
        textLevel       = transform.Find("Panel Left/Panel Level/Text Level").GetComponent<Text>();
        textRuleType    = transform.Find("Panel Left/Panel Rule/Text Rule Type").GetComponent<Text>();
        textRuleLimit   = transform.Find("Panel Left/Panel Rule/Text Rule Limit").GetComponent<Text>();
        goalListParent  = transform.Find("Panel Left/Panel Goal List");
        toggleHammer    = transform.Find("Panel Left/Panel Button Hammer/Toggle Hammer").GetComponent<Toggle>();
    }

    void Awake()
    {
        panelGoals = new List<PanelGoal>();
    }

    void Start()
    {
        textLevel.text = _levelData.LevelName;

        // Only these two rule types set a label; any other rule leaves the text as it was
        // authored.
        if (_levelData.Rule == RuleType.LIMITED_MOVE)
        {
            textRuleType.text = "MOVES";
        }
        else if (_levelData.Rule == RuleType.TIME)
        {
            textRuleType.text = "TIME";
        }
        
        // The arguments are unused by RefreshRuleLimit, so zeros only fill the signal's signature;
        // the text comes from _gameRule.currentProgressString.
        RefreshRuleLimit(0,0);

        InitGoalProgress();
        RefreshToggleHammer();
        RefreshHammerCount();

        // Binds the collected-coin reactive value to its label, so the label follows every later
        // change.
        bookKeepingMatchThreeData.collectedCoin.SubscribeToText(textCollectedCoin);
        
        toggleHammer.onValueChanged.AddListener(OnToggleHammer);
        _playerMoveSignal.Listen(OnPlayerMove);
        _ruleLimitChangedSignal.Listen(RefreshRuleLimit);
        _gameStateAfterSignal.Listen(OnGameStateChanged);
        _gameplayUIStateManager.OnBackButtonEvent.AddListener(OnBackButtonPressed);
        // Whether the hammer toggle can be clicked follows the hammer's hammerReady stream.
        _hammer.hammerReady.SubscribeToInteractable(toggleHammer);
        // AddTo(this) ties the subscription to this GameObject, so it is disposed when the object
        // is destroyed.
        playerBoosterData.shovel.Subscribe(_ => RefreshHammerCount()).AddTo(this);
    }

    /// <summary>
    /// Mirrors the registrations made in Start, so the signals and events stop calling into this
    /// destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        bookKeepingMatchThreeData.collectedCoin.Dispose();
        toggleHammer.onValueChanged.RemoveListener(OnToggleHammer);
        _playerMoveSignal.Unlisten(OnPlayerMove);
        _ruleLimitChangedSignal.Unlisten(RefreshRuleLimit);
        _gameStateAfterSignal.Unlisten(OnGameStateChanged);
        _gameplayUIStateManager.OnBackButtonEvent.RemoveListener(OnBackButtonPressed);
    }

    private void OnCurrencyChanged(CurrencyEnum currencyEnum)
    {
        if (currencyEnum == CurrencyEnum.SHOVEL)
        {
            RefreshHammerCount();
        }
    }

    /// <summary> Refreshes whether or not the hammer toggle is visible </summary>
    public void RefreshToggleHammer()
    {
        // The toggle's GameObject is hidden while the shovel booster is not unlocked.
        toggleHammer.gameObject.SetActive(playerBoosterData.shovelUnlocked.Value);
    }

    private void RefreshRuleLimit(float ruleLimit, float prevRuleLimit)
    {
        textRuleLimit.text = _gameRule.currentProgressString;
    }

    /// <summary>
    /// Creates one goal panel under goalListParent for each goal progress. For three goals, this
    /// yields three panels whose indexes in panelGoals match the progress indexes.
    /// </summary>
    private void InitGoalProgress()
    {
        int progressCount   = bookKeepingMatchThreeData.goalProgresses.Count;
        for (int i = 0; i < progressCount; i++)
        {
            var panelGoal   = _container.InstantiatePrefab(goalPanelPrefab, goalListParent).GetComponent<PanelGoal>();
            panelGoal.SetGoalProgress(bookKeepingMatchThreeData.goalProgresses[i]);
            panelGoals.Add(panelGoal);
        }
    }

    /// <summary>
    /// Any player move switches the hammer toggle off, whatever useTurn is. Setting isOn raises
    /// onValueChanged with false, which OnToggleHammer ignores.
    /// </summary>
    private void OnPlayerMove(bool useTurn)
    {
        SetToggleHammer(false);
    }

    private void OnGameStateChanged(GameState newGameState)
    {
        // Only the success state swaps the goal list for the collected-coin panel; other states
        // leave the HUD as it is.
        if (newGameState == GameState.ON_SUCCESS)
        {
            goalListParent.gameObject.SetActive(false);
            panelCollectedCoin.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reacts only to the toggle being switched on while the shovel count is 0; with one or more
    /// shovels, this handler does nothing. Setting isOn back to false calls this method again with
    /// false, and that call falls through.
    /// </summary>
    private void OnToggleHammer(bool isOn)
    {
        // Enabling shovel
        if (isOn && playerBoosterData.shovel.Value == 0)
        {
            toggleHammer.isOn = false;
            _gameController.PauseGame();
            // The cost shown is the configured shovel coin cost. The lambda runs when the panel
            // closes, which undoes the PauseGame call above.
            _canvasLoadoutBooster.OpenPanelNotEnoughBooster(shovelSprite, gameConfigGetter.GameConfig_Booster_GetShovelCoinCost().Value, BoosterType.SHOVEL, () => {
                _gameController.UnPauseGame();
            });
        }
    }
    
    private void RefreshHammerCount()
    {
        textHammerAmount.text = playerBoosterData.shovel.Value.ToString();
    }

    /// <summary>
    /// Alternates between no modal and the surrender modal. Any other open modal leaves the back
    /// button without effect here.
    /// </summary>
    private void OnBackButtonPressed()
    {
        switch(_gameplayUIStateManager.currentModal)
        {
            case GameModal.NONE:
                Debug.Log("TODO replace pause with surrender modal");
                _gameplayUIStateManager.currentModal = GameModal.DIALOG_SURRENDER;
                break;
            
            case GameModal.DIALOG_SURRENDER:
                _gameplayUIStateManager.currentModal = GameModal.NONE;
                break;
        }
    }

    public void SetToggleHammer(bool check)
    {
        toggleHammer.isOn = check;
    }

    public void SetToggleHammerInteractable(bool interactable)
    {
        toggleHammer.interactable = interactable;
    }

    /// <summary>
    /// Passes the hammer state to the input controller whether check is true or false. It claims
    /// the hammer modal only when no modal is open, so an open dialog keeps its state.
    /// </summary>
    public void DoToggleHammer(bool check)
    {
        _playerInputController.SetOnHammer(check);
        if (_gameplayUIStateManager.currentModal.Equals(GameModal.NONE))
        {
            _gameplayUIStateManager.currentModal    = GameModal.DIALOG_HAMMER;
        }
    }

    /// <summary>
    /// CanvasPauseGame.Continue reverses both of these steps.
    /// </summary>
    public void Pause()
    {
        canvasPauseGame.enabled = true;
        _gameController.PauseGame();
    }

    public void ShowTutorial()
    {
        _gameController.ChangeGameState(GameState.ON_TUTORIAL);
    }

    /// <summary>
    /// Searches the panels in order and returns the first one whose goal target equals enData under
    /// Equals, or null when no goal targets it.
    /// </summary>
    public PanelGoal GetPanelGoal(AbstractAssetData enData)
    {
        int panelGoalCount  = panelGoals.Count;
        for (int i = 0; i < panelGoalCount; i++)
        {
            if (panelGoals[i].goalProgress.goal.dataTarget.Equals(enData))
            {
                return panelGoals[i];
            }
        }

        return null;
    }
}
