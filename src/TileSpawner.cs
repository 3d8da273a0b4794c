using UnityEngine;
using Zenject;

/// <summary>
/// Put on the cells where tiles enter the board: an empty one gets a new random tile falling in.
/// </summary>
public class TileSpawner : MonoBehaviour, ITileSpawner
{
    [Inject] private TileSpawnerSystem _tileSpawnerSystem;

    public bool RespawnTileForGrid(GridTile grid)
    {
        return _tileSpawnerSystem.SpawnFallingTile(grid) != null;
    }
}
