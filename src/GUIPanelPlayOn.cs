/*
 * Drives the out-of-moves dialog that lets the player continue a lost level. The play-on trigger
 * signal opens it, and SetPlayOnData fills it from the bookkeeping entry for the current lose
 * count: the goals with their results, the extension the rule will get, the coin cost and the
 * bonus boosters. PlayOn pays, adds moves or time to the game rule, spawns the boosters and closes
 * the dialog, or opens the IAP shop when coins are short. The back button surrenders, or first
 * asks through a confirm window if one is bound.
 */
using Fentaza.Dreamscapes;
using GlobalSignal = Fentaza.Dreamscapes.GlobalSignal;
using Fentaza.Dreamscapes.Audio;
using Fentaza.Dreamscapes.MatchThreeSignal;
using Fentaza.Dreamscapes.Tutorial;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class GUIPanelPlayOn : MonoBehaviour, IResetAble
{
    [Inject]
    private DiContainer _container;
    [Inject]
    private UIModel _uiModel;
    [Inject]
    private GameConfigGetter gameConfigGetter;
    [Inject]
    private GameController _gameController;
    [Inject]
    private GameRule _gameRule;
    [Inject]
    private BoosterSystem _boosterSystem;
    [Inject]
    private GameplayUIStateManager _gameplayUIStateManager;
    [Inject]
    private UIEvent _uiEvent;
    [Inject]
    private MatchThreeSetting _matchThreeSetting;
    [Inject]
    private MatchThreeRunningSystem matchThreeRunningSystem;
    [Inject]
    private GameStateSignal _gameStateAfterSignal;
    [Inject]
    private GlobalSignal.IAPWindowOpenedSignal iapWindowOpenedSignal;
    [Inject]
    private PlayOnTriggerSignal playOnTriggerSignal;
    [Inject]
    private BuyPlayOnSignal buyPlayOnSignal;
    [Inject]
    private PlayerStateData playerStateData;
    [Inject]
    private PlayerStateDataMutator playerStateDataMutator;
    [Inject]
    private BookKeepingMatchThreeData bookKeepingMatchThreeData;

    [Header("Goal Progress")]
    public Transform goalPanelListContainer;
    public GameObject goalPanelPrefab;
    public GameObject almostThereObject;

    [Header("Rule Extender")]
    public Text textRuleExtender;
    public Button buttonPlayOn;
    public Text textCost;

    [Header("Bonus Booster")]
    public GameObject playOnBoosterPrefab;
    public Transform boosterContainer;

    [Header("Character Emotion")]
    public Spine.Unity.SkeletonGraphic skeletonGraphic;

    /// <summary>
    /// Entry for the current lose; supplies the time extension and the bonus boosters.
    /// </summary>
    private PlayOnData _playOnData;

    private string sadAnimationName = "anim_sad_start";
    /// <summary>
    /// Coins PlayOn charges; set in SetPlayOnData, and 0 is shown as FREE.
    /// </summary>
    private int playOnCost = 0;

    private CanvasGUIResult canvasResult
    {
        // Resolved from the container at each access, not cached.
        get { return _container.Resolve<CanvasGUIResult>(); }
    }

    public void Reset()
    {
        
    }

    void Start()
    {
        // Listeners added here are removed in OnDestroy, so the signal and the shared back-button
        // event keep no handlers for a destroyed panel.
        buttonPlayOn.onClick.AddListener(PlayOn);

        playOnTriggerSignal.Listen(HandleBeginPlayOn);
        _gameplayUIStateManager.OnBackButtonEvent.AddListener(OnBackButtonPressed);
    }

    private void OnDestroy()
    {
        buttonPlayOn.onClick.RemoveListener(PlayOn);
        playOnTriggerSignal.Unlisten(HandleBeginPlayOn);
        _gameplayUIStateManager.OnBackButtonEvent.RemoveListener(OnBackButtonPressed);
    }

    private void HandleBeginPlayOn()
    {
        SetCanvasActive(true);
        // The list is indexed by loseCount - 1, so loseCount must be at least 1 and at most the
        // list's count when the signal fires; the first lose reads entry 0.
        SetPlayOnData(bookKeepingMatchThreeData.playOn[bookKeepingMatchThreeData.loseCount - 1]);
    }

    private void OnGameStateAfterChanged(GameState newGameState)
    {
        if (newGameState == GameState.ON_LOSE &&
            !bookKeepingMatchThreeData.CanPlayOn)
        {
            SetCanvasActive(false);
        }
    }

    public void SetCanvasActive(bool active)
    {
        if (active)
        {
            AudioControlManager.Instance.bgmManager.TransitionToLoseContinue();

            // Claims the modal slot only if nothing else holds it, so another open modal is not
            // overwritten.
            if(_gameplayUIStateManager.currentModal.Equals(GameModal.NONE))
            {
                _gameplayUIStateManager.currentModal = GameModal.DIALOG_PLAYON;
            }                              

            _uiEvent.TriggerChangeActiveState(
                    EnumButtonBehavior.PushState, EnumState.MatchThree_OutOfMoves);
        }
        else
        {
            // Closing clears the modal only if this dialog owns it and pops the UI state only if
            // out-of-moves is on top, so closing twice pops only once.
            if (_gameplayUIStateManager.currentModal.Equals(GameModal.DIALOG_PLAYON))
            {
                _gameplayUIStateManager.currentModal = GameModal.NONE;
            }
            if (_uiModel.activeState.Name.Equals(EnumState.MatchThree_OutOfMoves))
            {
                _uiEvent.TriggerChangeActiveState(EnumButtonBehavior.PopState,
                    EnumState.None);
            }
            
        }
    }

    void LoadGoalProgress()
    {
        var goalNum = bookKeepingMatchThreeData.goalProgresses.Count;
        TransformExtensionMethods.DestroyChildren(goalPanelListContainer);

        for (int i = 0; i < goalNum; i++)
        {
            // Instantiated through the container so the card's injected sprite map is filled.
            var goalObject = _container.InstantiatePrefab(goalPanelPrefab);
            var goalIntro = goalObject.GetComponent<GUIPanelGoalIntro>();

            goalIntro.transform.SetParent(goalPanelListContainer, false);
            goalIntro.SetGoalProgress(bookKeepingMatchThreeData.goalProgresses[i], true);
        }

        // The "almost there" banner shows when few goals remain: with the setting at 1, one goal
        // left shows it and two goals left do not.
        almostThereObject.SetActive(bookKeepingMatchThreeData.GetGoalLeftCount() <= _matchThreeSetting.minGoalLeftShowAlmostThere);
    }

    public void SetPlayOnData(PlayOnData playOnData)
    {
        LoadGoalProgress();
        skeletonGraphic.AnimationState.SetAnimation(0, sadAnimationName, false);
        _playOnData = playOnData;

        if (_gameRule is MoveLimitRule)
        {
            // Only the displayed bonus; PlayOn applies the same config value or time extension.
            textRuleExtender.text = "+" + gameConfigGetter.GameConfig_Gameplay_GetAddTurnPerContinue().Value;
        }
        else if (_gameRule is TimeAttackRule)
        {
            textRuleExtender.text = "+" + _playOnData.timeRuleExtend;
        }

        // A player who has never played on continues for free, and loseCount is reset to 0 after
        // its entry was read. Otherwise loses 1 to 3 each take their own config price; any other
        // count keeps the previous playOnCost.
        if (!(bool)playerStateData.playerEverPlayOn.Value)
        {
            playOnCost = 0;
            bookKeepingMatchThreeData.loseCount = 0;
        }
        else if (bookKeepingMatchThreeData.loseCount == 1)
        {
            playOnCost = (int) gameConfigGetter.GameConfig_Gameplay_GetContinueCoin1().Value;
        }
        else if (bookKeepingMatchThreeData.loseCount == 2)
        {
            playOnCost = (int) gameConfigGetter.GameConfig_Gameplay_GetContinueCoin2().Value;
        }
        else if (bookKeepingMatchThreeData.loseCount == 3)
        {
            playOnCost = (int) gameConfigGetter.GameConfig_Gameplay_GetContinueCoin3().Value;
        }

        if (playOnCost > 0)
        {
            textCost.text = playOnCost.ToString();
        }
        else
        {
            textCost.text = "FREE";
        }

        SetupBooster();
        buttonPlayOn.interactable = true;
    }

    private void SetupBooster()
    {
        var boosterObjCount = boosterContainer.childCount;

        // Counts down from the last child to index 1, so the child at index 0 is kept; Destroy
        // takes effect at the end of the frame.
        for (int j = boosterObjCount - 1; j > 0; j--)
        {
            Destroy(boosterContainer.GetChild(j).gameObject);
        }

        var boosterNum = _playOnData.boosters.Count;

        for (int i = 0; i < boosterNum; i++)
        {
            // Plain Instantiate is enough here because the booster card has no injected fields;
            // each card shows an amount of 1.
            var boosterUI = Instantiate(playOnBoosterPrefab).
                                    GetComponent<GUIPanelPlayOnBooster>();

            boosterUI.SetBooster(_playOnData.boosters[i],1);
            boosterUI.transform.SetParent(boosterContainer, false);
        }
    }

    public void PlayOn()
    {
        if (playerStateDataMutator.IsCoinEnough(playOnCost))
        {
            // With 5 turns per continue, currentProgress 0 becomes 5 under a move limit; a
            // time-attack rule gets this entry's time extension instead.
            if (_gameRule is MoveLimitRule)
            {
                _gameRule.currentProgress +=
                        (int)gameConfigGetter.GameConfig_Gameplay_GetAddTurnPerContinue().Value;
            }
            else if (_gameRule is TimeAttackRule)
            {
                _gameRule.currentProgress += _playOnData.timeRuleExtend;
            }

            // Once the rule is extended the play-on is counted and paid; SetEverPlayOn ends the
            // free first continue for later loses.
            bookKeepingMatchThreeData.playOnCount++;

            playerStateDataMutator.UseCoin(playOnCost,
                    AnalyticsConst.CoinUsageGoal.ADD_MOVE);

            var boosterCount = _playOnData.boosters.Count;

            if (boosterCount > 0)
            {
                _boosterSystem.SpawnInitBooster(_playOnData.boosters);
            }

            playerStateDataMutator.SetEverPlayOn(true);

            buyPlayOnSignal.Fire();
            matchThreeRunningSystem.AnimateTime();

            AudioControlManager.Instance.bgmManager.ReplayMatchThree();

            // Closing last pops the out-of-moves state and clears the modal.
            SetCanvasActive(false);
        }
        else
        {
            iapWindowOpenedSignal.Fire(AnalyticsConst.IAPSource.ADD_MOVE);
            _uiEvent.TriggerChangeActiveState(
                    EnumButtonBehavior.PushState, EnumState.IAP_Shop);
        }
    }

    public void OnBackButtonPressed()
    {
        // The back event reaches this dialog from the level's start on: it gives up only while the dialog is on top.
        if (!_uiModel.activeState.Name.Equals(EnumState.MatchThree_OutOfMoves))
        {
            return;
        }
        // With a win streak or an event's tries at stake its window asks first; it surrenders or comes back here.
        var confirmPlayOnWindow = _container.TryResolve<IConfirmPlayOnWindow>();
        if (confirmPlayOnWindow != null)
        {
            confirmPlayOnWindow.ShowConfirmPlayOnWindow();
            return;
        }
        // Without a confirm window the surrender goes straight to the result canvas, then the
        // dialog closes.
        canvasResult.SurrenderPlayOn();
        SetCanvasActive(false);
    }
}
