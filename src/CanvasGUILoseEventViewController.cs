/*
 * Drives the lose window for a periodic-challenge match. On Start it disables the back button and
 * builds the progress bar from the challenge's level, reward data and claimed rewards.
 * ShowLoseWindow then reveals the header and the window and runs a coroutine that slides the bar
 * from the level the match started at to the player's current level. The back button becomes
 * usable only after the exit trigger and a final wait, and clicking it quits the match-three
 * scene. The header Animator and Canvas are looked up in Start, so ShowLoseWindow relies on Start
 * having run.
 */
using System.Collections;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;
using UnityEngine;
using Zenject;

[RequireComponent(typeof(CanvasGUILoseEventView))]
public class CanvasGUILoseEventViewController : MonoBehaviour, ILoseWindow
{
    // STATIC CONSTRUCT
    // PUBLIC PROPERTIES
    // EXPOSED INSPECTOR FIELDS
    // PRIVATE AND PROTECTED FIELDS
    [Inject] private UIEvent _uiEvent;
    [Inject] private QuitSystem _quitSystem;
    [Inject] private PeriodicChallengeSystem periodicChallengeSystem;
    [Inject] private PlayerLevelProgressSystem playerLevelProgressSystem;
    [Inject] private PlayerPeriodicChallengeDataMutator playerPeriodicChallengeDataMutator;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
    [Inject] private HeaderUIEventViewController _headerUI;

    private CanvasGUILoseEventView canvasGUILoseEventView;
    private Canvas canvasUICurrency;
    private Animator headerWindowAnimator;

    /// <summary>
    /// These are durations in seconds: the wait before the bar moves, the time the bar takes to
    /// travel, and the wait after the exit trigger before the button is enabled.
    /// </summary>
    public float startAnimationTime = 1.8f;
    public float decrementAnimationTime = 2.0f;
    public float finishAnimationTime = 1.8f;

    // PRIVATE AND PROTECTED METHODS

    // UNITY CALLBACKS
    private void Awake()
    {
        canvasGUILoseEventView = GetComponent<CanvasGUILoseEventView>();
    }

    private void Start()
    {
        // Buttons and value initialize
        SetButtonBackToEnvironment(false);

        SetupProgressBarData();

        // GUI view events
        canvasGUILoseEventView.onBackToEnvironmentButtonClicked += BackToEnvironment;

        headerWindowAnimator = _headerUI.GetComponentInChildren<Animator>();
        canvasUICurrency = _headerUI.GetComponentInChildren<Canvas>();
    }

    private void OnDestroy()
    {
        // GUI view events
        canvasGUILoseEventView.onBackToEnvironmentButtonClicked -= BackToEnvironment;
    }

    // PUBLIC METHODS
    private void SetupProgressBarData()
    {
        // The bar position is the level value minus one, so level 4 places the bar at 3.
        ProgressCheckPointViewData progressData = new ProgressCheckPointViewData
        (playerLevelProgressSystem.GetLevelValue(periodicChallengeSystem.CurrentChallengeID) - 1,
          periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.levelRewardData,
          playerPeriodicChallengeDataMutator.GetPeriodicChallengeData(periodicChallengeSystem.CurrentChallengeID).claimRewardList.ToStringList());

        canvasGUILoseEventView.SetupProgressBarData(progressData);
    }

    private void SetButtonBackToEnvironment(bool enabled)
    {
        canvasGUILoseEventView.SetButtonBackToEnvironment(enabled);
    }

    public void ShowLoseWindow()
    {
        SetButtonBackToEnvironment(false);
        _headerUI.SetCanvasGroupInteractable(false);

        canvasUICurrency.enabled = true;

        headerWindowAnimator.SetTrigger("Trigger-Enter");
        canvasGUILoseEventView.SetLoseWindowAnimation(true);

        AnimateProgressBar();
    }

    private void AnimateProgressBar()
    {
        canvasGUILoseEventView.PlayLoseAudio();

        StartCoroutine(Coroutine_AnimateProgressBar());
    }

    private IEnumerator Coroutine_AnimateProgressBar()
    {
        yield return new WaitForSeconds(startAnimationTime);
        
        // Both ends use the same minus-one offset as SetupProgressBarData. For example, an
        // originLevel of 5 and a current level of 4 move the bar from 4 down to 3.
        int originLevel = bookKeepingMatchThreeData.originLevel - 1;
        int targetLevel = playerLevelProgressSystem.GetLevelValue(periodicChallengeSystem.CurrentChallengeID) - 1;

        float timer = 0;
        float value = 0;

        while (timer < 1)
        {
            // timer runs from 0 to 1 over decrementAnimationTime seconds and is clamped at 1, so
            // the last Lerp lands exactly on targetLevel. At 60 fps with 2 seconds, each frame
            // adds about 0.0083.
            timer += Time.deltaTime / decrementAnimationTime;
            if (timer > 1)
            {
                timer = 1;
            }

            value = Mathf.Lerp(originLevel, targetLevel, timer);
            canvasGUILoseEventView.SetProgressBarValue(value);

            yield return null;
        }

        canvasGUILoseEventView.SetLoseWindowAnimation(false);
        yield return new WaitForSeconds(finishAnimationTime);

        SetButtonBackToEnvironment(true);
        yield return null;
    }

    public void BackToEnvironment()
    {
        _quitSystem.QuitFromMatchThree();
    }

    // STATIC METHODS
    // PRIVATE AND PROTECTED METHODS
}
