/*
 * Reports as the clover's important target one of its bottom neighbour cells that is not none and
 * holds a destroyable tile; null when there is no cell or no match.
 */
using UnityEngine;
using Zenject;

public class CloverTile : Tile
{
    public override GridTile ImportantTargetGrid
    {
        get
        {
            if (grid != null)
            {
                var allNeighbourGrids = grid.GetAllNeighbourGrid(NeighbourDirection.BOTTOM);

                GridTile validNeighbourGrid = null;
                var q = allNeighbourGrids.Count;
                // Keeps the last qualifying cell in list order. Finding a destroyable tile that
                // cannot move stops the scan at once, and that cell wins.
                for (int i = 0; i < q; i++)
                {
                    if (IsImportantGridValid(allNeighbourGrids[i]))
                    {
                        if (allNeighbourGrids[i].HasTile() && allNeighbourGrids[i].tile.IsDestroyable())
                        {
                            validNeighbourGrid = allNeighbourGrids[i];
                            if (!validNeighbourGrid.tile.IsMoveable())
                            {
                                break;
                            }
                        }
                    }
                }

                if (validNeighbourGrid != null)
                {
                    return validNeighbourGrid;
                }
            }

            return null;
        }
    }

    private bool IsImportantGridValid(GridTile grid)
    {
        return !grid.IsNone();
    }
}
