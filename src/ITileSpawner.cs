/// <summary>
/// Feeds a cell that has no cell above it to pull from (the top row, a teleporter exit). Returns
/// true when the cell is, or will be, fed.
/// </summary>
public interface ITileSpawner
{
    bool RespawnTileForGrid(GridTile grid);
}
