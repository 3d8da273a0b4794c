/*
 * Turns every listed Behaviour on when the game state signal reports a state in desiredGameStates,
 * and off for any other state. It listens only while this object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenject;

public class EnableBehaviorOnGameState : MonoBehaviour {
	
	[Inject]
	GameStateSignal _gameStateAftereSignal;
	
	public List<GameState> desiredGameStates;

    public Behaviour[] behaviours;
	
	void OnEnable()
	{
		_gameStateAftereSignal.Listen(new System.Action<GameState>(OnGameStateChangeHandler));
	}
	
	void OnDisable()
	{
		_gameStateAftereSignal.Unlisten(new System.Action<GameState>(OnGameStateChangeHandler));
	}
	
	/// <summary>
	/// Raises the game state changed event.
	/// </summary>
	/// <param name="gameState">New game state.</param>
	private void OnGameStateChangeHandler(GameState gameState)
	{
        // One check per signal gives every behaviour the same value, so an empty state list
        // disables them all.
        bool value = desiredGameStates.Contains(gameState);
        for (int i = 0; i < behaviours.Length; i++) {
            behaviours[i].enabled = value;
        }
	}
}
