/*
 * Invokes inspector-configured UnityEvents when the game leaves a state in the exit list or enters
 * a state in the enter list. It listens to the before-change and after-change signals from Start
 * until OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

public class EventOnGameState : MonoBehaviour
{
	[Inject]
	GameStateBeforeSignal _gameStateBeforeSignal = null;
	[Inject]
	GameStateSignal _gameStateAfterSignal = null;

	public List<GameState> gameStateEnterList;
	public UnityEvent eventOnStateEnter;
	public List<GameState> gameStateExitList;
	public UnityEvent eventOnStateExit;

	void Start()
	{
		_gameStateBeforeSignal.Listen(OnGameStateBeforeChanged);
		_gameStateAfterSignal.Listen(OnGameStateChanged);
	}

	void OnDestroy()
	{
		_gameStateBeforeSignal.Unlisten(OnGameStateBeforeChanged);
		_gameStateAfterSignal.Unlisten(OnGameStateChanged);
	}

	/// <summary>
	/// The before signal passes the state being left and the next one. Only the state being left is
	/// compared with the exit list.
	/// </summary>
	void OnGameStateBeforeChanged(GameState gameState, GameState nextGameState)
	{
		if (gameStateExitList.Contains(gameState) && eventOnStateExit != null)
		{
			eventOnStateExit.Invoke();			
		}
	}

	/// <summary>
	/// Fires after the change, matching the new state against the enter list.
	/// </summary>
	void OnGameStateChanged(GameState newGameState)
	{
		if (gameStateEnterList.Contains(newGameState) && eventOnStateEnter != null)
		{
			eventOnStateEnter.Invoke();
		}
	}
}
