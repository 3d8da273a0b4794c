/*
 * Shows a combo text effect at the board centre at the end of each turn, chosen by that turn's
 * combo count. Zenject injects the fields and then calls Initialize, which prewarms the pools and
 * subscribes; Dispose unsubscribes. Bombs despawned during the turn add to the count through
 * despawnBombCountOnTurn.
 */
using System;
using Zenject;
using Fentaza.Dreamscapes.MatchThreeSignal;
using Fentaza.Dreamscapes;

public class MatchThreeComboViewController : IInitializable, IDisposable
{
    [Inject]
    private GameRule gameRule;
    [Inject]
    private MatchThreeSetting matchThreeSetting;
    [Inject]
    private MatchThreeSpecialAsset matchThreeSpecialAsset;
	[Inject]
    private BookKeepingMatchThreeData bookKeepingMatchThreeData;

    [Inject(Id = "DynamicPoolExplosion")]
    protected DynamicPoolManager _dynamicPoolManager;

	[Inject]
    private EndTurnSignal endTurnSignal;
    [Inject]
    private BombDespawnedSignal bombDespawnedSignal;

    public int despawnBombCountOnTurn = 0;

    public void Initialize()
    {
        InitPool();

		endTurnSignal.Listen(HandleEndTurnSignal);
        bombDespawnedSignal.Listen(HandleBombDespawned);
    }

    public void Dispose()
    {
		endTurnSignal.Unlisten(HandleEndTurnSignal);
        bombDespawnedSignal.Unlisten(HandleBombDespawned);
    }

    private void InitPool()
    {
        for (int i = 0, len = matchThreeSpecialAsset.matchThreeComboTextEffectDataList.Count; i < len; i++)
        {
            // Each prefab gets one pooled instance up front, and its pool grows by one at a time
            // when more are needed.
            _dynamicPoolManager.AddNewPool(matchThreeSpecialAsset.matchThreeComboTextEffectDataList[i].comboTextEffectPrefab, 1, PoolExpandMethods.OneAtATime);
        }
    }

    private void HandleEndTurnSignal()
    {
		// The counter is reset before any early return, so a turn that shows no effect still
		// leaves the next turn starting at zero.
		var currentDespawnBombCountOnTurn = despawnBombCountOnTurn;
		despawnBombCountOnTurn = 0;

		if (!bookKeepingMatchThreeData.tutorialEnd)
        {
            return;
        }

        if (bookKeepingMatchThreeData.Win)
        {
            return;
        }

        if (gameRule.CheckLose())
        {
            return;
        }

        // Example: 2 solution combos and 1 despawned bomb look up entry 2 + 1 + 1 = 4; a null
        // result means there is no effect for that count.
        MatchThreeComboTextEffectData matchThreeComboTextEffectData = matchThreeSpecialAsset.GetMatchThreeComboTextEffectData(bookKeepingMatchThreeData.solutionComboCount + currentDespawnBombCountOnTurn + 1);

        if (matchThreeComboTextEffectData == null)
        {
            return;
        }

        if (matchThreeComboTextEffectData.comboTextEffectPrefab == null)
        {
            return;
        }

        _dynamicPoolManager.SpawnObject(matchThreeComboTextEffectData.comboTextEffectPrefab, matchThreeSetting.centerPosition);
    }

    private void HandleBombDespawned(AnalyticsConst.BombType bombType, AnalyticsConst.BombSource bombSource)
    {
		despawnBombCountOnTurn++;
    }
}
