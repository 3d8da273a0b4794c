/*
 * Shows a pooled selection particle on each picked tile and removes it when the tile is unpicked.
 * Live particles are tracked by cell, so each cell has at most one. Initialize creates that map
 * and the pool before it subscribes, so the handler never sees the map unset.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using DG.Tweening;
using System;

using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;

public class MatchThreeTilePickHandler : IInitializable, IDisposable
{
	[Inject(Id = "DynamicPoolExplosion")]
    protected DynamicPoolManager _dynamicPoolManager;
    [Inject]
    private TilePickedSignal tilePickedSignal;

    [Inject]
    private MatchThreeSetting matchThreeSetting;
    [Inject]
    private MatchThreeAssets matchThreeAssets;

    private Dictionary<string, DynamicPoolObject> selectParticle;

    public void Initialize()
    {
		InitPool();

        tilePickedSignal.Listen(HandleTilePicked);
    }

    public void Dispose()
    {
        tilePickedSignal.Unlisten(HandleTilePicked);
    }

	private void InitPool()
	{
		selectParticle = new Dictionary<string, DynamicPoolObject>();

        if (matchThreeAssets.particleSelectionPrefab != null)
        {
            _dynamicPoolManager.AddNewPool(matchThreeAssets.particleSelectionPrefab, matchThreeAssets.particleSelectionInitPoolSize, PoolExpandMethods.OneAtATime);
        }
	}

    private void HandleTilePicked(Tile tile, bool picked)
    {
        // One key per board cell; for example, column 3, row 5 gives "3-5".
        var tilePositionId = tile.column + "-" + tile.row;
        var tilePosition = (Vector2)matchThreeSetting.GetTilePosition(tile.column, tile.row);

        if (picked)
        {
            // Picking the same cell again keeps the existing particle.
            if (selectParticle.ContainsKey(tilePositionId))
            {
                return;
            }

            if (matchThreeAssets.particleSelectionPrefab == null)
            {
                return;
            }

            // The instance is stored so the same pooled object can be despawned on unpick.
            DynamicPoolObject particleInstance = _dynamicPoolManager.SpawnObject(matchThreeAssets.particleSelectionPrefab, tilePosition).GetComponent<DynamicPoolObject>();
            selectParticle.Add(tilePositionId, particleInstance);
        }
        else
        {
            // Unpicking a cell with no particle does nothing.
            if (selectParticle.ContainsKey(tilePositionId))
            {
                _dynamicPoolManager.DespawnObject(selectParticle[tilePositionId]);
                // Removing the key lets the cell get a new particle on its next pick.
                selectParticle.Remove(tilePositionId);
            }
        }

    }
}
