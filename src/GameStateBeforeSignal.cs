using Zenject;

/// <summary>
/// Fired before the game state changes; carries the current and the next state.
/// </summary>
public class GameStateBeforeSignal : Signal<GameStateBeforeSignal, GameState, GameState>
{
}
