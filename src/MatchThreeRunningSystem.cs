/*
 * Each execution first checks whether the board has settled, meaning the count of tiles in place
 * equals the nonzero expected count set when the board was built. While animating, it counts
 * another combo when a solution fires. Otherwise it ends the turn once, unless a reshuffle is
 * running. If end-turn effects exist and have not yet run, it switches to the special-effect
 * state, starts all of them and waits each frame until every one reports finished. AnimateTime
 * then clears the turn flag and returns to animation, or to finishing after a win. In the
 * finishing state it runs the bonus bombs.
 */
using System.Collections;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class MatchThreeRunningSystem : BaseSystem
{
    [Inject] private BoardPool boardPool;
    [Inject] private GameController _gameController;
    [Inject] private GameMechanicController _gameMechanicController;
    [Inject] private CoroutineManager _coroutineManager;
    [Inject] private ReshuffleSystem _reshuffleSystem;
    [Inject] private BonusBombSystem _bonusBombSystem;
    [Inject] private SolutionCheckerSystem _solutionCheckerSystem;
    [Inject] private Fentaza.Dreamscapes.BookKeepingMatchThreeData bookKeepingMatchThreeData;

    /// <summary>
    /// Set when end-turn effects are started; the next settled check takes the goal path and clears
    /// it, so effects fire once per turn.
    /// </summary>
    public bool waitSpecialEndTurnBegin;
    public bool hasSpecialEndTurn;

    public bool turnEnd;
    public int solutionComboCount;

    protected override void ExecuteSystem()
    {
        RunningSystem();
    }

    private void RunningSystem()
    {
        // The zero check keeps this idle before any board has been built.
        if (boardPool.OnTiledTile == boardPool.expectedTileCount && boardPool.expectedTileCount != 0)
        {
            if (_gameController.currentGameState == GameState.ON_ANIMATION)
            {
                if (_solutionCheckerSystem.CheckSolution(null, null))
                {
                    solutionComboCount++;
                }
                else if (!turnEnd && !_reshuffleSystem.isShuffling)
                {
                    turnEnd = true;
                    if (hasSpecialEndTurn)
                    {
                        // The goal is checked directly, without effects, when effects were just
                        // run, when bookkeeping already marks the end turn as triggered, or when
                        // the game has not started.
                        if (waitSpecialEndTurnBegin || bookKeepingMatchThreeData.endTurnTriggered || !_gameController.gameStarted)
                        {
                            waitSpecialEndTurnBegin = false;
                            _gameMechanicController.CheckGoal();
                            solutionComboCount = 0;
                            Debug.Log("Turn End After Special. Do Something Here");
                        }
                        else
                        {
                            ExecuteSpecialEndTurn();
                        }
                    }
                    else
                    {
                        _gameMechanicController.CheckGoal();
                        solutionComboCount = 0;
                        Debug.Log("Turn End. Do Something Here");
                    }
                }
            }
            else if (_gameController.currentGameState == GameState.ON_FINISHING)
            {
                _bonusBombSystem.Execute();
            }
        }
    }

    private void ExecuteSpecialEndTurn()
    {
        _gameController.ChangeGameState(GameState.ON_SPECIAL_EFFECT);
        bookKeepingMatchThreeData.endTurnTriggered = true;
        waitSpecialEndTurnBegin = true;
        _coroutineManager.StartCoroutine(WaitForAllSpecialEndTurnFinish());
    }

    private IEnumerator WaitForAllSpecialEndTurnFinish()
    {
        int specEndTurnCount = boardPool.specialEndTurns.Count;
        for (int i = 0; i < specEndTurnCount; i++)
        {
            boardPool.specialEndTurns[i].OnSpecialEndTurn();
        }
        ISpecialEndTurn specEndTurn = null;
        // Polls once per frame until no effect reports unfinished. An empty list still waits one
        // frame before continuing.
        do
        {
            specEndTurn = boardPool.specialEndTurns.Find((x) =>
            {
                return !x.finishSpecial;
            });
            yield return null;
        }
        while (specEndTurn != null);
        AnimateTime();
    }

    public void AnimateTime()
    {
        turnEnd = false;
        if (!bookKeepingMatchThreeData.Win)
        {
            _gameController.ChangeGameState(GameState.ON_ANIMATION);
        }
        else
        {
            _gameController.ChangeGameState(GameState.ON_FINISHING);
        }
    }
}
