/*
 * Spawns a pooled grid-glow particle at a tile's grid position in three cases: a tile is gathered,
 * an explosive tile spawns, or a despawned tile is explosive or was removed by an explosive.
 * Initialize builds the pool before it listens to the three signals, and Dispose stops listening.
 */
using System;
using UnityEngine;
using Zenject;
using DG.Tweening;

using Fentaza.Dreamscapes.MatchThreeSignal;
using Fentaza.Dreamscapes;

public class MatchThreeTileMatchViewController : IInitializable, IDisposable
{
    [Inject]
    private TileDespawnedSignal tileDespawnedSignal;
    [Inject]
    private TileGatherSignal tileGatherSignal;
    [Inject]
    private ExplosiveTileSpawnedSignal explosiveTileSpawnedSignal;

    [Inject]
    private MatchThreeAssets matchThreeAssets;
    [Inject(Id = "DynamicPoolExplosion")]
    protected DynamicPoolManager _dynamicPoolManager;
    [Inject]
    private MatchThreeBoard board;

    public void Initialize()
    {
        InitPool();

        tileDespawnedSignal.Listen(HandleTileDespawned);
        tileGatherSignal.Listen(HandleTileGather);
        explosiveTileSpawnedSignal.Listen(HandleExplosiveTileSpawned);
    }

    public void Dispose()
    {
        tileDespawnedSignal.Unlisten(HandleTileDespawned);
        tileGatherSignal.Unlisten(HandleTileGather);
        explosiveTileSpawnedSignal.Unlisten(HandleExplosiveTileSpawned);
    }

    private void InitPool()
    {
        #region Particles
        if (matchThreeAssets.particleGridGlowPrefab != null)
        {
			// The pool's starting size is the number of cells for which IsMoveAble(true, true)
			// holds. For example, a 64-cell board with 4 cells failing the check starts with 60.
			var fillable = 0;
			board.ExecuteActionOnAllGrid((grid)=>{
				if (grid.IsMoveAble(true, true)){
					fillable++;
				}
			});

            _dynamicPoolManager.AddNewPool(matchThreeAssets.particleGridGlowPrefab, fillable++, PoolExpandMethods.OneAtATime);
        }
        #endregion
    }

    private void HandleTileDespawned(Tile tile, TileEntityData despawner)
    {
        // && binds tighter than ||, so the effect shows when the tile itself is explosive, or when
        // the despawner is explosive entity data; each check needs its own object to be non-null.
        if (tile != null && tile.IsExplosive || despawner != null && despawner is ExplosiveTileEntityData)
        {
            SpawnEffect(tile.grid.transform.position);
        }
    }

    private void HandleTileGather(Tile tile)
    {
        if (tile != null)
        {
            SpawnEffect(tile.grid.transform.position);
        }
    }

    private void HandleExplosiveTileSpawned(Tile tile)
    {
        if (tile != null)
        {
            SpawnEffect(tile.grid.transform.position);
        }
    }

    private void SpawnEffect(Vector3 spawnPosition)
    {
        _dynamicPoolManager.SpawnObject(matchThreeAssets.particleGridGlowPrefab, spawnPosition);
    }
}
