/// <summary>
/// Two tiles to trade places: a player's swap, a hinted move, or a reshuffle step.
/// </summary>
public class SwapTilePair
{
    public Tile tile1;
    public Tile tile2;

    public SwapTilePair(Tile tile1, Tile tile2)
    {
        this.tile1 = tile1;
        this.tile2 = tile2;
    }

    /// <summary>
    /// Still playable: both tiles alive on the board and side by side (or one explosive paired
    /// with itself).
    /// </summary>
    public bool IsSwapValid
    {
        get
        {
            if (tile1 == null || tile2 == null || !tile1.IsAlive || !tile2.IsAlive)
            {
                return false;
            }
            return tile1 == tile2 ? tile1.IsExplosive : tile1.IsAdjacentWith(tile2);
        }
    }

    /// <summary>
    /// Sends each tile towards the other's cell.
    /// </summary>
    public void SwapPosition()
    {
        Tile.SwapTilePosition(tile1, tile2);
    }
}
