/*
 * Tracks the match's game state, ignoring requests to enter the state it is already in, and
 * starts, pauses and resumes play. StartGame should run first: it sets the static Instance, spawns
 * the injected initial boosters and shows the tutorial before moving to ON_PLAYER_CHOOSE. Pausing
 * sets Time.timeScale to 0 and resuming sets it back to 1. Both go through ChangeGameState, so
 * listeners get the before and after signals.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenject;
using Fentaza.Dreamscapes;

public class GameController : IGameController
{
    [Inject] private GameStateBeforeSignal _gameStateBeforeSignal;
    [Inject] private GameStateSignal _gameStateAftereSignal;
    [InjectOptional(Id = "InitBoosters")] private List<BoosterData> _boosters;
    [Inject] private BoosterSystem _boosterSystem;
    [Inject] private GameplayTutorialManager _gameplayTutorialManager;

    public GameState prevGameState { get; private set; }
    public GameState currentGameState { get; private set; }

    public bool gameStarted;

    public static GameController Instance
    {
        get { return instance; }
    }

    static GameController instance;

    public GameController()
    {
        currentGameState = GameState.ON_START;
    }

    public void ChangeGameState(GameState newGameState)
    {
        // Setting the same state again fires no signals and leaves prevGameState unchanged, so it
        // still names the state before the last real change.
        if (newGameState != currentGameState)
        {
            _gameStateBeforeSignal.Fire(currentGameState, newGameState);

            prevGameState = currentGameState;
            currentGameState = newGameState;
            _gameStateAftereSignal.Fire(currentGameState);
        }
    }

    public void StartGame()
    {
        instance = this;
        gameStarted = true;
        _boosterSystem.SpawnInitBooster(_boosters);
        _gameplayTutorialManager.ShowingTutorial();
        ChangeGameState(GameState.ON_PLAYER_CHOOSE);
    }

    public void PauseGame()
    {
        Time.timeScale = 0;
        ChangeGameState(GameState.ON_PAUSE);
    }

    public void BackToPreviousGameState()
    {
        ChangeGameState(prevGameState);
    }

    public void UnPauseGame()
    {
        if (prevGameState != GameState.ON_PAUSE)
        {
            Time.timeScale = 1;
            ChangeGameState(prevGameState);
        }
    }
}
