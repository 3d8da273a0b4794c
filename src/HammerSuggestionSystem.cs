/*
 * Fires the hammer suggestion on every game state change. The value is true only on entering
 * player input when progress is at or below the configured minimum and the goals left equal the
 * progress. Any other state fires false.
 */
using Zenject;
using System;
using Fentaza.Dreamscapes;
using MatchThreeSignal = Fentaza.Dreamscapes.MatchThreeSignal;
public class HammerSuggestionSystem : BaseSystem, Zenject.IInitializable, IDisposable
{
	[Inject]
	private GameStateSignal gameStateSignal;
	[Inject]
	private MatchThreeSignal.HammerSuggestionSignal _hammerSuggestionSignal;
	[Inject]
	private GameRule _gameRule;
	[Inject]
	private MatchThreeSetting _matchThreeSetting;
	[Inject]
	private BookKeepingMatchThreeData bookKeepingMatchThreeData;

	public HammerSuggestionSystem()
	{
	}

	public void Initialize()
	{
		gameStateSignal.Listen(OnGameStateChanged);
	}

	public void Dispose()
	{
		gameStateSignal.Unlisten(OnGameStateChanged);
	}

	protected override void ExecuteSystem()
	{}

	private void OnGameStateChanged(GameState gameState)
	{
		if(gameState == GameState.ON_PLAYER_INPUT)
		{
			bool suggestHammer = _gameRule.currentProgress <= _matchThreeSetting.minimalHammerSuggestion;
			// Example: with a minimum of 3, progress of 2 and 2 goals left, the result is true;
			// with 3 goals left it is false.
			suggestHammer = suggestHammer && bookKeepingMatchThreeData.GetGoalLeftCount() == _gameRule.currentProgress;
			_hammerSuggestionSignal.Fire(suggestHammer);
		}
		else
		{
			_hammerSuggestionSignal.Fire(false);
		}
	}
}
