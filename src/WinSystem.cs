using System;
using Zenject;
using Fentaza.Dreamscapes;
using MatchThreeSignal = Fentaza.Dreamscapes.MatchThreeSignal;

/// <summary>
/// The win of a level: goals done start the success message and the sugar rush; the level ends on
/// ON_WIN (reached by the bonus bombs or by skipping them), which ends the play as WIN.
/// </summary>
public class WinSystem : IInitializable, IDisposable
{
    [Inject] private GameController _gameController;
    [Inject] private GameStateSignal _gameStateSignal;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
    [Inject] private MatchThreeSignal.SugarRushBeginSignal sugarRushBeginSignal;
    [Inject] private MatchThreeSignal.EndPlaySignal endPlaySignal;

    public void Initialize()
    {
        _gameStateSignal.Listen(OnGameStateChanged);
    }

    public void Dispose()
    {
        _gameStateSignal.Unlisten(OnGameStateChanged);
    }

    /// <summary>
    /// Every goal is met: the level is won, and what moves or time remain go to the sugar rush.
    /// </summary>
    public void OnGoalsCompleted()
    {
        bookKeepingMatchThreeData.Win = true;
        sugarRushBeginSignal.Fire();
        _gameController.ChangeGameState(GameState.ON_SUCCESS);
    }

    public void OnWin()
    {
        bookKeepingMatchThreeData.Win = true;
        _gameController.ChangeGameState(GameState.ON_WIN);
    }

    private void OnGameStateChanged(GameState gameState)
    {
        if (gameState == GameState.ON_WIN)
        {
            endPlaySignal.Fire(MatchThreeSignal.EndPlaySignal.EndPlaySource.WIN);
        }
    }
}
