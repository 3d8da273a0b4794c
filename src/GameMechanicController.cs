using Zenject;
using Fentaza.Dreamscapes;

/// <summary>
/// Decides what follows a turn once the board has settled: the game starts on the first settle;
/// afterwards the level is won, lost, reshuffled when no move is left, or handed back to the player.
/// </summary>
public class GameMechanicController
{
    [Inject] private GameController _gameController;
    [Inject] private GameRule _gameRule;
    [Inject] private MatchThreeSetting _matchThreeSetting;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
    [Inject] private SolutionCheckerSystem _solutionCheckerSystem;
    [Inject] private ReshuffleSystem _reshuffleSystem;
    [Inject] private WinSystem _winSystem;
    [Inject] private LoseSystem _loseSystem;
    [Inject] private EndTurnSignal _endTurnSignal;

    public void CheckGoal()
    {
        _endTurnSignal.Fire();
        if (!_gameController.gameStarted)
        {
            _gameController.StartGame();
            return;
        }
        if (bookKeepingMatchThreeData.GetAllUncompletedGoals().Count == 0)
        {
            _winSystem.OnGoalsCompleted();
        }
        else if (_gameRule.CheckLose())
        {
            _loseSystem.Execute();
        }
        else if (!HasMove())
        {
            _reshuffleSystem.Reshuffle();
        }
        else
        {
            // A new turn: its end may run the special end-turn pass again.
            bookKeepingMatchThreeData.endTurnTriggered = false;
            _gameController.ChangeGameState(GameState.ON_PLAYER_CHOOSE);
        }
    }

    private bool HasMove()
    {
        if (_matchThreeSetting.mechanicType == MechanicType.TAP)
        {
            return _solutionCheckerSystem.GetBestTile() != null;
        }
        if (_matchThreeSetting.mechanicType == MechanicType.SWAP)
        {
            return _solutionCheckerSystem.GetBestSwapTile() != null;
        }
        return true;
    }
}
