/*
 * Charges and refunds a life for a match-three level and keeps the win streaks in step. The first
 * move spends one life and, for levels without a state id, zeroes the win streaks, so leaving or
 * losing leaves them at zero. A win (the ON_SUCCESS or ON_WIN state) refunds the life once and
 * restores the streak from the value snapshotted before play. A non-empty currentStateId selects
 * per-state lives and periodic challenge progress.
 */
using Zenject;
using System;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;
using UnityEngine;

public class MatchThreeCostController : IInitializable, IDisposable
{
    
    [Inject] private PlayerFirstMoveSignal firstMoveSignal;
    [Inject] private PlayerLoseSignal playerLoseSignal;
    
    [Inject] private GameStateSignal _gameStateAfterSignal;
    [Inject] private LifeSystem lifeSystem;
    [Inject] private PlayerStateDataMutator playerStateDataMutator;
    
    [Inject] private BookKeepingPlayerData bookKeepingPlayerData;
    [Inject] private BookKeepingLoadData bookKeepingLoadData;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
    [Inject] private BookKeepingMatchThreeLoadData bookKeepingMatchThreeLoadData;
    [Inject] private BookKeepingMatchThreeAnalyticsData bookKeepingMatchThreeAnalyticsData;

    [Inject] private PlayerPeriodicChallengeDataMutator playerPeriodicChallengeDataMutator;
    [Inject] private PlayerAnalyticsDataMutator playerAnalyticsDataMutator;

    /// <summary>
    /// Set on the first move; a win refunds only when it is set.
    /// </summary>
    private bool costPaid;
    /// <summary>
    /// Keeps the refund to one even if both win states fire.
    /// </summary>
    private bool costPaidBack;

    public void Initialize()
    {
        _gameStateAfterSignal.Listen(OnGameStateChange);
        firstMoveSignal.Listen(OnFirstMove);
        playerLoseSignal.Listen(OnPlayerLose);
    }

    public void Dispose()
    {
        _gameStateAfterSignal.Unlisten(OnGameStateChange);
        firstMoveSignal.Unlisten(OnFirstMove);
        playerLoseSignal.Unlisten(OnPlayerLose);
    }
    
    private void OnGameStateChange(GameState newGameState) {
        if (newGameState == GameState.ON_SUCCESS || newGameState == GameState.ON_WIN)
            OnWin();
    }

    public void OnWin() {
        if (costPaid && !costPaidBack) {
            costPaidBack = true;
            lifeSystem.IncreaseLife(bookKeepingMatchThreeLoadData.currentStateId, 1);
            // Example: a streak of 4 at level start was zeroed on the first move, and this win
            // sets it to 5.
            playerStateDataMutator.SetWinStreakCount(bookKeepingMatchThreeData.originWinStreakCount + 1);
            playerStateDataMutator.SetPlayerLoseStreakCount(0);
        }

        // Only levels without a state id grow the resetable streak, and only when the player data
        // allows it.
        if (string.IsNullOrEmpty(bookKeepingMatchThreeLoadData.currentStateId) && bookKeepingPlayerData.ShouldAddWinStreak) {
            if (bookKeepingLoadData.IsWinStreakExists) {
                playerStateDataMutator.SetWinStreakResetableCount(
                    bookKeepingMatchThreeData.originWinStreakResetableCount + 1
                );
            } else {
                playerStateDataMutator.SetWinStreakResetableCount(
                    bookKeepingMatchThreeData.originWinStreakResetableCount
                );
            }
        }
        
        playerAnalyticsDataMutator.SetLastWinStreakIdFromPreviousWinStreakId(
            bookKeepingMatchThreeAnalyticsData.lastWinStreakId
        );
    }
    
    private void OnPlayerLose() {
        lifeSystem.TrySaveLifeLastChangedToNow(bookKeepingMatchThreeLoadData.currentStateId);
        lifeSystem.CheckLifeCountdown(bookKeepingMatchThreeLoadData.currentStateId);
    }

    private void OnFirstMove() {
        if (!costPaid) {
            lifeSystem.TryResetLastChangedToNow(bookKeepingMatchThreeLoadData.currentStateId);
            // Buy protection applies only to levels without a state id.
            bool useBuyProtectionHouse = string.IsNullOrEmpty(bookKeepingMatchThreeLoadData.currentStateId);
            lifeSystem.DecreaseLife(bookKeepingMatchThreeLoadData.currentStateId, 1,useBuyProtectionHouse);
        }
        
        // This runs on every first-move signal, even after the cost is paid.
        if (!string.IsNullOrEmpty(bookKeepingMatchThreeLoadData.currentStateId)) {
            // if life <= 0 reset the event level
            if ((int) lifeSystem.CurrentLife(bookKeepingMatchThreeLoadData.currentStateId).Value <= 0) {
                playerPeriodicChallengeDataMutator.ResetProgress(bookKeepingMatchThreeLoadData.currentStateId);
            }
        } else {
            // The streak values are zeroed now and rebuilt on a win from the origin counts.
            playerStateDataMutator.SetWinStreakCount(0);
            playerStateDataMutator.SetWinStreakResetableCount(0);
            playerAnalyticsDataMutator.SetLastWinStreakId(string.Empty);
        }

        costPaid = true;
    }
}
