using Zenject;

/// <summary>
/// Fired after the game state changed; carries the new state.
/// </summary>
public class GameStateSignal : Signal<GameStateSignal, GameState>
{
}
