/// <summary>
/// The match-three flow state and its changes; GameController and BasicGameController implement it.
/// </summary>
public interface IGameController
{
    GameState currentGameState { get; }
    void ChangeGameState(GameState newGameState);
}
