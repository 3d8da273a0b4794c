using System;
using Zenject;
using Fentaza.Dreamscapes;
using MatchThreeSignal = Fentaza.Dreamscapes.MatchThreeSignal;

/// <summary>
/// The win of a level: goals done start the success message and the sugar rush; the level ends on
/// ON_WIN (reached by the bonus bombs or by skipping them), which grants its rewards and ends the
/// play as WIN.
/// </summary>
public class WinSystem : IInitializable, IDisposable
{
    [Inject] private GameController _gameController;
    [Inject] private GameStateSignal _gameStateSignal;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
    [Inject] private MatchThreeSignal.SugarRushBeginSignal sugarRushBeginSignal;
    [Inject] private MatchThreeSignal.EndPlaySignal endPlaySignal;
    [Inject] private LevelData levelData;
    [Inject] private BookKeepingMatchThreeLoadData bookKeepingMatchThreeLoadData;
    [Inject] private PlayerLevelProgressSystem playerLevelProgressSystem;
    [Inject] private PlayerStateDataMutator playerStateDataMutator;
    [Inject] private GameConfigGetter gameConfigGetter;
    [Inject] private PeriodicChallengeSystem periodicChallengeSystem;

    public void Initialize()
    {
        _gameStateSignal.Listen(OnGameStateChanged);
    }

    public void Dispose()
    {
        _gameStateSignal.Unlisten(OnGameStateChanged);
    }

    /// <summary>
    /// Every goal is met: the level is won, and what moves or time remain go to the sugar rush. The
    /// coins it pays are counted now (SkipSugarRushSystem); the count on screen catches up as the
    /// rush's bonus coins land.
    /// </summary>
    public void OnGoalsCompleted()
    {
        bookKeepingMatchThreeData.Win = true;
        sugarRushBeginSignal.Fire();
        bookKeepingMatchThreeData.collectedCoin.Value = bookKeepingMatchThreeData.sugarRushCalculatedCoin;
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
            // The level's rewards, saved with the player data when the play ends: the next level (of the
            // event, for an event level), the coins collected and the level's stars.
            // An event level also hands out its own rewards, once.
            if (!bookKeepingMatchThreeLoadData.IsCurrentStateNormalLevel)
                periodicChallengeSystem.ClaimRewardLevel(bookKeepingMatchThreeLoadData.currentStateId, levelData);
            playerLevelProgressSystem.AddLevel(bookKeepingMatchThreeLoadData.currentStateId, 1);
            playerStateDataMutator.AddCoin(bookKeepingMatchThreeData.collectedCoin.Value, AnalyticsConst.CoinSource.COMPLETE_LEVEL);
            playerStateDataMutator.AddStar((int)(levelData.IsHardLevel ? gameConfigGetter.GameConfig_Gameplay_GetStarPerHardLevel()
                : gameConfigGetter.GameConfig_Gameplay_GetStarPerNormalLevel()).Value);
            endPlaySignal.Fire(MatchThreeSignal.EndPlaySignal.EndPlaySource.WIN);
        }
    }
}
