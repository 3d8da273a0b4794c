using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;

/// <summary>
/// Makes tiles during play, from the tile pool: a given tile put on a cell (a new bomb, a changed
/// tile), or a random level tile falling into an entry cell.
/// </summary>
public class TileSpawnerSystem
{
    [Inject] private LevelData _levelData;
    [Inject] private MatchThreeSetting _matchThreeSetting;
    [Inject] private BoardPool _boardPool;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
    [Inject(Id = "DynamicPoolTile")] private DynamicPoolManager _dynamicPoolTileManager;
    [Inject] private TileSpawnedSignal tileSpawnedSignal;
    [Inject] private ExplosiveTileSpawnedSignal explosiveTileSpawnedSignal;

    /// <summary>
    /// The cell's previous tile must already be gone. With warp the tile appears in place at once.
    /// </summary>
    public Tile SpawnTileOn(int column, int row, TileData tileData, bool warp)
    {
        Tile tile = Spawn(tileData, _matchThreeSetting.GetTilePosition(column, row));
        tile.SetCoordinate(column, row, warp);
        if (tile.IsExplosive)
        {
            explosiveTileSpawnedSignal.Fire(tile);
        }
        return tile;
    }

    /// <summary>
    /// A random tile of the level, skipping kinds already at their on-board limit, starts above the
    /// board and falls into the cell. Null when every kind is at its limit.
    /// </summary>
    public Tile SpawnFallingTile(GridTile grid)
    {
        List<TileData> excluded = new List<TileData>();
        TileData tileData = _levelData.GetRandomTileData(false, excluded, bookKeepingMatchThreeData.Win);
        while (tileData != null && _boardPool.TileOnBoardAlreadyMax(tileData))
        {
            excluded.Add(tileData);
            tileData = _levelData.GetRandomTileData(false, excluded, bookKeepingMatchThreeData.Win);
        }
        if (tileData == null)
        {
            return null;
        }
        Tile tile = Spawn(tileData, _matchThreeSetting.GetSpawnPosition(grid.column, grid.row));
        tile.Respawn(grid.column, grid.row);
        grid.SetTile(tile);
        return tile;
    }

    private Tile Spawn(TileData tileData, Vector3 position)
    {
        Tile tile = _dynamicPoolTileManager.SpawnObject(tileData.dataPrefab, position).GetComponent<Tile>();
        tile.Init(tileData);
        // Init places the tile on its new data's cell; it starts where it was spawned.
        tile.transform.position = position;
        _boardPool.AddTileOnBoardCount(tileData, 1);
        tileSpawnedSignal.Fire(tile);
        return tile;
    }
}
