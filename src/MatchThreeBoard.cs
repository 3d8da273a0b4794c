using System;
using System.Collections.Generic;
using Zenject;

/// <summary>
/// The board's cells, one list per column: board[column][row]. Filled by
/// MatchThreeBoardIniatorSystem; tiles find their cell here and give themselves back to the tile
/// pool through it.
/// </summary>
public class MatchThreeBoard : List<List<GridTile>>
{
    [Inject(Id = "DynamicPoolTile")]
    private DynamicPoolManager _dynamicPoolTileManager;

    public void ExecuteActionOnAllGrid(Action<GridTile> action)
    {
        for (int c = 0; c < Count; c++)
        {
            List<GridTile> column = this[c];
            for (int r = 0; r < column.Count; r++)
            {
                action(column[r]);
            }
        }
    }

    /// <summary>
    /// Runs once per cell holding a tile, so a tile covering several cells is visited once per cell.
    /// </summary>
    public void ExecuteActionOnAllTile(Action<Tile> action)
    {
        ExecuteActionOnAllGrid(grid =>
        {
            if (grid.HasTile())
            {
                action(grid.tile);
            }
        });
    }

    public void ExecuteActionOnAllGridDecoration(Action<GridDecoration> action)
    {
        ExecuteActionOnAllGrid(grid => grid.gridDecorationList.ForEach(action));
    }

    public void ExecuteActionOnAllTileDecoration(Action<TileDecoration> action)
    {
        ExecuteActionOnAllTile(tile => tile.tileDecorations.ForEach(action));
    }

    /// <summary>
    /// Pulling on or off for every cell, stacked like GridTile.SetEnablePull.
    /// </summary>
    public void SetGridEnablePull(bool pull)
    {
        ExecuteActionOnAllGrid(grid => grid.SetEnablePull(pull));
    }

    /// <summary>
    /// Despawns every tile on the board (each once, however many cells it covers).
    /// </summary>
    public void DespawnAllTiles(Fentaza.Dreamscapes.TileEntityData despawner = null, bool selfOnly = true)
    {
        List<Tile> tiles = new List<Tile>();
        ExecuteActionOnAllTile(tile =>
        {
            if (!tiles.Contains(tile))
            {
                tiles.Add(tile);
            }
        });
        for (int i = 0; i < tiles.Count; i++)
        {
            tiles[i].Despawn(despawner, selfOnly);
        }
    }

    /// <summary>
    /// Hands the cell at the tile's coordinates the tile, which then moves there. With warp the tile
    /// is already in place, so the cell takes it at once.
    /// </summary>
    public void RearrangeTileIndexPosition(Tile tile, bool warp)
    {
        GridTile grid = this[tile.column][tile.row];
        grid.SetTile(tile);
        if (warp)
        {
            grid.AssignTile(tile);
        }
    }

    /// <summary>
    /// A removed tile goes back to the tile pool.
    /// </summary>
    public void DestroyTile(Tile tile)
    {
        _dynamicPoolTileManager.DespawnObject(tile.GetComponent<DynamicPoolObject>());
    }
}
