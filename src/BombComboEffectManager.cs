/*
 * Listens for the bomb-combo signal and, when combo data exists for the two bombs' explosive
 * types, spawns that combo's effect prefab from the explosion pool at a position chosen by the
 * data. Initialize subscribes and Dispose unsubscribes, so the handler only runs between those two
 * calls. A combo with no data or no effect prefab spawns nothing.
 */
using UnityEngine;
using System;
using Zenject;
using Fentaza.Dreamscapes.MatchThreeSignal;

/// <summary>
/// Spawns the combo effect for a pair of bombs set off together; exp1 is the source, exp2 the
/// target, comboGrid the cell the combo goes off at (the source's place).
/// </summary>
public class BombComboEffectManager : IInitializable, IDisposable {

    #region INJECT
    [Inject]
    private MatchThreeSetting matchThreeSetting;

    [Inject]
    private MatchThreeBombComboDataCollection matchThreeBombComboDataCollection;

    [Inject(Id = "DynamicPoolExplosion")]
    private DynamicPoolManager _dynamicPoolManager;
    
    [Inject]
    private BombComboExecutedSignal bombComboExecutedSignal;
    #endregion
    
    public void Initialize() {        
        bombComboExecutedSignal.Listen(HandleBombComboExecuted);
    }

    public void Dispose() {
        bombComboExecutedSignal.Unlisten(HandleBombComboExecuted);
    }

    private void HandleBombComboExecuted(ExplosiveTile exp1, ExplosiveTile exp2, GridTile comboGrid) {
        // The lookup uses the source's explosive type first and the target's second.
        var data = matchThreeBombComboDataCollection.GetCombo(exp1.ExplosiveData.explosiveType, exp2.ExplosiveData.explosiveType);
        if (data == null) {
            return;
        }

        if (data.explosionEffectPrefab == null) {
            return;
        }

        // The spawn point stays at the world origin if the position setting matches none of the
        // four cases below.
        Vector3 spawnPosition = Vector3.zero;
        switch (data.explosionComboPosition) {
            case ExplosionComboPosition.SOURCE_TILE:
                spawnPosition = comboGrid.transform.position;
                break;
            case ExplosionComboPosition.TARGET_TILE:
                spawnPosition = exp2.grid.transform.position;
                break;
            case ExplosionComboPosition.CENTER_TILE:
                // Midpoint of the two bombs' cells: cells at x=0 and x=2 give x=1.
                spawnPosition = Vector3.Lerp(exp1.grid.transform.position, exp2.grid.transform.position, 0.5f);
                break;
            case ExplosionComboPosition.CENTER_SCREEN:
                spawnPosition = matchThreeSetting.centerPosition;
                break;
        }

        _dynamicPoolManager.SpawnObject(data.explosionEffectPrefab, spawnPosition);
    }
}
