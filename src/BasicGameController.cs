/*
 * Keeps the current and previous game state, firing a before signal with the old and new states,
 * then an after signal with the new state once both fields are updated.
 */
using UnityEngine;
using Zenject;

public class BasicGameController : IGameController
{
    [Inject] private GameStateBeforeSignal gameStateBeforeSignal;
    [Inject] private GameStateSignal gameStateAfterSignal;

    public GameState prevGameState { get; private set; }
    public GameState currentGameState { get; private set; }

    public void ChangeGameState(GameState newGameState)
    {
        gameStateBeforeSignal.Fire(currentGameState, newGameState);

        prevGameState = currentGameState;
        currentGameState = newGameState;
        gameStateAfterSignal.Fire(newGameState);
    }
}
