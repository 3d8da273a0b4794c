/*
 * The reshuffle overlay. After each game-state change, the Animator's Show flag is set true when
 * the state is ON_RESHUFFLE and false when it is ON_GAMEPLAY; other states leave it unchanged. The
 * reshuffle begin and end signals switch which of the two particle objects is active: begin shows
 * the start particles and hides the finish ones, and end does the reverse. Start registers these
 * handlers and OnDestroy removes them.
 */
using Fentaza.Dreamscapes;
using MatchThreeSignal = Fentaza.Dreamscapes.MatchThreeSignal;
using UnityEngine;
using Zenject;

public class CanvasReshuffle : MonoBehaviour
{
    [Inject] private GameStateBeforeSignal _gameStateBeforeSignal;
    [Inject] private GameStateSignal _gameStateAfterSignal;
    [Inject] private GameController _gameController;
    
    [Inject] private MatchThreeSignal.ReshuffleBeginSignal  onReshuffleBegin;
    [Inject] private MatchThreeSignal.ReshuffleEndSignal    onReshuffleEnd;

    private Animator _animator;

    public GameObject particleReshuffleBegin;
    public GameObject particleReshuffleFinish;

    private void Awake()
    {
        // An Animator on this same GameObject is required; SetCanvasActive uses it on every state
        // change.
        _animator = GetComponent<Animator>();
    }

    private void Start()
    {
        onReshuffleBegin.Listen(OnBeginShuffling);
        onReshuffleEnd.Listen(OnFinishShuffling);
        _gameStateAfterSignal.Listen(OnGameStateChanged);
    }

    private void OnDestroy()
    {
        onReshuffleBegin.Unlisten(OnBeginShuffling);
        onReshuffleEnd.Unlisten(OnFinishShuffling);
        _gameStateAfterSignal.Unlisten(OnGameStateChanged);
    }

    private void OnGameStateBeforeChanged(GameState oldGameState, GameState newGameState)
    {
        if (oldGameState == GameState.ON_RESHUFFLE)
        {
            OnFinishShuffling();
        }
    }

    private void OnGameStateChanged(GameState newGameState)
    {
        if (newGameState == GameState.ON_RESHUFFLE)
        {
            SetCanvasActive(true);
        }
        else if (newGameState == GameState.ON_GAMEPLAY)
        {
            SetCanvasActive(false);
        }
    }

    /// <summary>
    /// Each particle object is optional; an unassigned one is skipped, so the other one still
    /// switches.
    /// </summary>
    private void OnBeginShuffling()
    {
        if (particleReshuffleBegin != null)
        {
            particleReshuffleBegin.SetActive(true);
        }

        if (particleReshuffleFinish != null)
        {
            particleReshuffleFinish.SetActive(false);
        }
    }

    private void OnFinishShuffling()
    {
        if (particleReshuffleBegin != null)
        {
            particleReshuffleBegin.SetActive(false);
        }

        if (particleReshuffleFinish != null)
        {
            particleReshuffleFinish.SetActive(true);
        }
        
    }

    /// <summary>
    /// The Animator controller must define a bool parameter named "Show"; its transitions do the
    /// actual showing and hiding.
    /// </summary>
    public void SetCanvasActive(bool active)
    {
        _animator.SetBool("Show", active);
    }
}
