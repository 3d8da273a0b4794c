using System.Collections.Generic;

/// <summary>
/// Several swap pairs; Tile.HasReshuffleSwap lists the three tiles of a possible line in it.
/// </summary>
public class SwapTilePairList : List<SwapTilePair>
{
    public void AddPair(Tile tile1, Tile tile2)
    {
        Add(new SwapTilePair(tile1, tile2));
    }
}
