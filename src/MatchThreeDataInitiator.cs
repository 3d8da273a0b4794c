/*
 * Prepares per-level bookkeeping when a match-three level loads and saves player data when it
 * ends. SetInitialData clears the bookkeeping, rebuilds the goals from the level data and copies
 * the playOn setting. It also snapshots the win streak counts and level value before play changes
 * them, and the cost controller restores streaks from these origin values. Any end of play, win or
 * not, triggers a save.
 */
using System;
using UniRx;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;

public class MatchThreeDataInitiator : IInitializable, IDisposable {
    
    [Inject(Id = "GoalObjectDespawned")] private GoalObjectSignal goalObjectDespawnedSignal;
    [Inject] private EndPlaySignal endPlaySignal;
    
    [Inject] private LevelData levelData;
    [Inject] private MatchThreeSetting matchThreeSetting;
    [Inject] private PlayerDataManager playerDataManager;
    [Inject] private PlayerStateData playerStateData;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
    [Inject] private BookKeepingMatchThreeLoadData bookKeepingMatchThreeLoadData;
    [Inject] private PlayerLevelProgressSystem playerLevelProgressSystem;

    public void Initialize() {
        SetInitialData();
        // Listening starts after the snapshot, so an end signal cannot save before the initial
        // data is set.
        endPlaySignal.Listen(HandleEndPlaySignal);
    }

    public void Dispose() {
        endPlaySignal.Unlisten(HandleEndPlaySignal);
    }

    private void HandleEndPlaySignal(EndPlaySignal.EndPlaySource endPlaySource) {
        // Saves for every end source, not only a win.
        SavePlayerData();
    }

    private void HandleIAPSuccessSignal(IAPPrizeData iapPrizeData) {
        SavePlayerData();
    }

    private void SetInitialData() {
        bookKeepingMatchThreeData.Reset();
        bookKeepingMatchThreeData.ReInitGoal(levelData);
        bookKeepingMatchThreeData.playOn = matchThreeSetting.playOn;
        bookKeepingMatchThreeData.originWinStreakCount = (int) playerStateData.playerWinStreakCount.Value;
        bookKeepingMatchThreeData.originWinStreakResetableCount = (int) playerStateData.playerWinStreakResetableCount.Value;
        bookKeepingMatchThreeData.originLevel = playerLevelProgressSystem.GetLevelValue(bookKeepingMatchThreeLoadData.currentStateId);
    }

    private void SavePlayerData() {
        playerDataManager.SavePlayerData();
    }
}
