/*
 * Plays the level-complete message when the game state becomes ON_SUCCESS: the character's happy
 * animation, the enter trigger with its jingle, then the exit trigger, and after about 3.1 seconds
 * moves the game to ON_FINISHING.
 */
using System.Collections;
using Spine.Unity;
using Fentaza.Dreamscapes.Audio;
using UnityEngine;
using Zenject;

public class GUISuccessMessage : MonoBehaviour {

    [Inject]
    private GameController _gameController;
    [Inject]
    private CanvasReshuffle _canvasReshuffle;
    [Inject]
    private BoardPool _boardPool;
    [Inject]
    private GameRule _gameRule;
    [Inject]
    private GameStateSignal _gameStateAftereSignal;

    public Animator animator;

    public Spine.Unity.SkeletonGraphic skeletonGraphic;
    private string hypeAnimationName = "anim_happy_02_loop";

    void Start()
    {
        _gameStateAftereSignal.Listen(OnGameStateChanged);
    }

    private void OnDestroy()
    {
        _gameStateAftereSignal.Unlisten(OnGameStateChanged);
    }

    private void OnGameStateChanged(GameState newGameState)
    {
        if (newGameState == GameState.ON_SUCCESS)
        {
            skeletonGraphic.AnimationState.SetAnimation(0, hypeAnimationName, false);
            StartCoroutine(DelaySuccessMessage());
        }
    }

    private IEnumerator DelaySuccessMessage()
    {
        animator.SetTrigger("Trigger-Enter");
        AudioControlManager.Instance.bgmManager.PlayJingleSugarRushAudio();
        // Enter holds for 2.1 s and exit gets 1 s, so OnFinished runs 3.1 s after the success
        // state.
        yield return new WaitForSeconds(2.1f);
        animator.SetTrigger("Trigger-Exit");
        yield return new WaitForSeconds(1f);
        OnFinished();
    }

    public void OnFinished()
    {
		// Sugar-rush music plays only when the rule still has progress left, such as the moves
		// PlayOn adds to, or the board holds an explosive.
		if (_gameRule.currentProgress > 0 || _boardPool.BoardHasExplosive())
		{
			AudioControlManager.Instance.bgmManager.TransitionToSugarRush();
		}
        // The reshuffle canvas is hidden before ON_FINISHING is set.
        _canvasReshuffle.SetCanvasActive(false);
        _gameController.ChangeGameState(GameState.ON_FINISHING);
    }
}
