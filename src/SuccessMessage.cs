/*
 * Shows the success effect and sets the animator's Complete flag when the game state becomes
 * ON_SUCCESS. OnFinished then hides the reshuffle canvas and the effect and moves the game on to
 * ON_FINISHING.
 */
using UnityEngine;
using Zenject;

public class SuccessMessage : MonoBehaviour
{
    [Inject] private GameController _gameController;
    [Inject] private CanvasReshuffle _canvasReshuffle;
    [Inject] private GameStateSignal _gameStateAftereSignal;

    private Animator _animator;
    public GameObject successMessageEffect;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    private void Start()
    {
        // Subscribed in Start and removed in OnDestroy, tying the signal listener to this object's
        // life.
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
            successMessageEffect.SetActive(true);
            _animator.SetBool("Complete", true);
        }
    }

    public void OnFinished()
    {
        _canvasReshuffle.SetCanvasActive(false);
        _gameController.ChangeGameState(GameState.ON_FINISHING);
        successMessageEffect.SetActive(false);
    }
}
