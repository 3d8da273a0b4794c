/*
 * Pauses or resumes the Animator on this object each time the game state signal fires. States
 * listed in desiredGameStates play at the speed read in Awake, and any other state sets the speed
 * to zero.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenject;

[RequireComponent(typeof(Animator))]
public class AnimationGameState : MonoBehaviour {
	
	[Inject]
	GameStateSignal _gameStateAftereSignal;
	
	public List<GameState> desiredGameStates;
	
	private Animator _animator;
	private float _originAnimationSpeed;

	void Awake() {
		_animator = GetComponent<Animator>();
		// Saved once, so a resume restores the original speed rather than the zero written on
		// pause.
		_originAnimationSpeed = _animator.speed;
	}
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
		if (_animator != null) {
			if(desiredGameStates.Contains(gameState)){
				_animator.speed = _originAnimationSpeed;
			} else {
				_animator.speed = 0;
			}
		}
	}
}
