/*
 * Runs the win result window for a periodic-challenge match. On Start it lists the level's rewards
 * and builds the checkpoint progress bar, then waits for the after-state signal. A win enables the
 * header and the window, sets the animator's HasReward flag and starts a coroutine that fills the
 * bar by one level before enabling the back button. A loss hides the window and the currency
 * canvas. The back button plays the exit animation once and hands control to the post-win manager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fentaza.Dreamscapes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Fentaza.Dreamscapes.Audio;
using Fentaza.Dreamscapes.UI;

public class CanvasGUIResultEvent : PrefabBasedMono
{
    // STATIC CONSTRUCT

    // PUBLIC PROPERTIES
    // EXPOSED INSPECTOR FIELDS

    public GameObject resultWindowContainer;
    public Button buttonBackToEnvironment;
    [Header("Win Result")]
    public Animator resultWindowAnimator;
    public GUIProgressBarWithCheckPoints progressBarWCheckPoints;

    [Header("Reward Window")]
    public Transform rewardContainer;
    public GameObject rewardLayoutElementPrefab;
    public ImageVariantSetter giftBoxImageSetter;

    /// <summary>
    /// These are durations in seconds: the wait before the bar fills, the time the fill takes, and
    /// the wait after the exit trigger before the button is enabled.
    /// </summary>
    public float openingAnimationDuration = 1.5f;
    public float incrementAnimationTime = 1f;
    public float finishAnimationDuration = 0.75f;
    // PRIVATE AND PROTECTED FIELDS

    [Inject] private GameStateSignal _gameStateAfterSignal;
    [Inject] private QuitSystem _quitSystem;
    [Inject] private UIEvent _uievent;
    [Inject] private MatchThreePostWinManager _matchThreePostWinManager;
    [Inject] private PlayerPeriodicChallengeDataMutator playerPeriodicChallengeDataMutator;
    [Inject] private PeriodicChallengeSystem periodicChallengeSystem;
    [Inject] private PlayerLevelProgressSystem playerLevelProgressSystem;
    [Inject] private LevelData levelData;
    [Inject] private RewardSpriteData rewardSpriteData;
    [Inject] private HeaderUIEventViewController _headerUI;

    private Canvas canvasUICurrency;
    private Animator headerWindowAnimator;
    /// <summary>
    /// hasReward is set in SetupEventWindow and passed to the animator on a win. animatedWin makes
    /// the exit trigger fire only on the first back-button press.
    /// </summary>
    private bool hasReward;
    protected bool animatedWin;
    // PRIVATE AND PROTECTED METHODS

    // UNITY CALLBACKS
    public override void Reset()
    {

    }

    private void Awake()
    {
        _gameStateAfterSignal.Listen(OnGameStateAfterChanged);
    }

    private void Start()
    {
        headerWindowAnimator = _headerUI.GetComponentInChildren<Animator>();
        canvasUICurrency = _headerUI.GetComponentInChildren<Canvas>();

        SetupEventWindow();
        buttonBackToEnvironment.onClick.AddListener(BackToEnvironment);
    }

    private void OnDestroy()
    {
        _gameStateAfterSignal.Unlisten(OnGameStateAfterChanged);
        buttonBackToEnvironment.onClick.RemoveListener(BackToEnvironment);
    }

    private void OnGameStateAfterChanged(GameState newGameState)
    {
        if (newGameState == GameState.ON_WIN)
        {
            OnWin();
        }
        else if (newGameState == GameState.ON_LOSE)
        {
            OnLose();
        }
    }

    private void SetupEventWindow()
    {
        IRewardData[] levelRewards = periodicChallengeSystem.GetRewardDataFromLevel(periodicChallengeSystem.CurrentChallengeID, levelData);
        // Only a null result counts as no reward, so an empty array still sets hasReward to true.
        hasReward = !(levelRewards == null);

        if (hasReward)
        {
            List<IRewardViewData> rewardDataList = rewardSpriteData.ConvertRewardsToRewardViewDatas(levelRewards.ToList());
            SetRewardList(rewardDataList);
        }
        else
        {
            // Passing null clears any reward elements left in the container and adds none.
            SetRewardList(null);
        }

        // Progress bar data set
        ProgressCheckPointViewData eventProgressData = new ProgressCheckPointViewData
        (playerLevelProgressSystem.GetLevelValue(periodicChallengeSystem.CurrentChallengeID) - 1,
          periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.levelRewardData,
          playerPeriodicChallengeDataMutator.GetPeriodicChallengeData(periodicChallengeSystem.CurrentChallengeID).claimRewardList.ToStringList());

        // Uses the same position rule as the lose window, the level value minus one, so level 6
        // shows the bar at 5.
        progressBarWCheckPoints.SetData(eventProgressData);
        giftBoxImageSetter.SetVariant(periodicChallengeSystem.CurrentMilestoneIndex);
    }

    // PUBLIC METHODS
    public void SetRewardList(List<IRewardViewData> rewardList)
    {
        // Destroy previously instantiated layout elements
        for (int i = rewardContainer.childCount - 1; i >= 0; i--)
        {
            // Destroy is deferred to the end of the frame, so childCount does not change while
            // this loop runs.
            Destroy(rewardContainer.GetChild(i).gameObject);
        }

        if (rewardList != null)
        {
            // Instantiate Collectible object prefab, assign it as a child of layout element container, and get the DayCompleteRewardViewController component
            var rewardListCount = rewardList.Count;

            for (int i = 0; i < rewardListCount; i++)
            {
                DayCompleteRewardViewController d = Instantiate(rewardLayoutElementPrefab, rewardContainer).GetComponent<DayCompleteRewardViewController>();
                d.SetReward(rewardList[i]);
            }
        }
    }

    public void SetButtonBackToEnvironment(bool enabled)
    {
        buttonBackToEnvironment.enabled = enabled;
    }

    public void BackToEnvironment()
    {
        // The exit trigger is sent only on the first click, but every click still calls the
        // post-win manager.
        if (!animatedWin)
        {
            animatedWin = true;
            resultWindowAnimator.SetTrigger("Trigger-Exit");
        }

        // When the manager returns true, the button is switched off so it cannot be pressed again.
        if (_matchThreePostWinManager.BackToEnvironmentAfterWin())
        {
            SetButtonBackToEnvironment(false);
        }
    }

    private void OnWin()
    {
        AudioControlManager.Instance.bgmManager.TransitionToWin();
        SetButtonBackToEnvironment(false);

        canvasUICurrency.enabled = true;
        headerWindowAnimator.SetTrigger("Trigger-Enter");
        
        // Moves the UI into the match-three result state before the window container is activated.
        _uievent.TriggerChangeActiveState(EnumButtonBehavior.GoToState, EnumState.MatchThree_Result);

        resultWindowContainer.SetActive(true);

        // HasReward is set before Trigger-Enter so the value is in place when the enter trigger is
        // evaluated.
        resultWindowAnimator.SetBool("HasReward", hasReward);
        resultWindowAnimator.SetTrigger("Trigger-Enter");

        StartCoroutine(AnimatingResultWindow());
    }

    private void OnLose()
    {
        resultWindowContainer.SetActive(false);

        canvasUICurrency.enabled = false;
        SetButtonBackToEnvironment(false);
    }

    // STATIC METHODS

    // PRIVATE AND PROTECTED METHODS
    private IEnumerator AnimatingResultWindow()
    {
        yield return new WaitForSeconds(openingAnimationDuration);
        float timer = 0;
        // The fill always moves one unit up from the bar's current value, for example from 3 to 4
        // over incrementAnimationTime seconds. The timer is clamped at 1.
        float origin = progressBarWCheckPoints.Value;
        float target = origin + 1;
        float value = origin;

        if (origin != target)
        {
            while (timer < 1)
            {
                timer += Time.deltaTime / incrementAnimationTime;
                if (timer > 1)
                {
                    timer = 1;
                }

                value = Mathf.Lerp(origin, target, timer);
                progressBarWCheckPoints.SetValue(value);

                yield return null;
            }
        }

        // Sets target once more so the bar ends exactly there even if the loop is skipped.
        progressBarWCheckPoints.SetValue(target);
        resultWindowAnimator.SetTrigger("Trigger-Exit");
        yield return new WaitForSeconds(finishAnimationDuration);
        SetButtonBackToEnvironment(true);
    }
}
