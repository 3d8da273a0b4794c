using System.Collections.Generic;
using Zenject;
using Fentaza.Dreamscapes;

/// <summary>
/// Finds matches and moves on the board, and resolves a move: bombs the player swapped go off, every
/// match is cleared, and a match of four or more leaves a bomb where it was made.
/// </summary>
public class SolutionCheckerSystem
{
    [Inject] private MatchThreeBoard grids;
    [Inject] private MatchThreeAssets _asset;
    [Inject] private MatchThreeRunningSystem _matchThreeRunningSystem;

    /// <summary>
    /// Bombs owed by the matches being cleared, made once the matched tiles are gone.
    /// </summary>
    public SmartBombList pendingSmartBombList = new SmartBombList();

    /// <summary>
    /// Every tile now in a line of three or more (or a 2x2 square), grouped into connected matches.
    /// </summary>
    public SolutionList GetAllMatch()
    {
        SolutionList solutions = new SolutionList();
        foreach (Tile tile in GetAllTiles())
        {
            Solution match = tile.CheckMatch(true);
            if (match != null && match.Count > 0)
            {
                solutions.AddTile(tile);
            }
        }
        return solutions;
    }

    /// <summary>
    /// Resolves the board after a move (explosives: the bombs the player used; pickedTiles: the
    /// plain tiles moved, where a new bomb appears). False when nothing happens. The game goes on
    /// animating (a new turn) unless changeGameState is false (the win's bonus phase runs its own turn).
    /// </summary>
    public bool CheckSolution(List<Tile> explosives, List<Tile> pickedTiles, bool changeGameState = true)
    {
        SolutionList matches = GetAllMatch();
        bool hasExplosive = explosives != null && explosives.Count > 0;
        if (matches.Count == 0 && !hasExplosive)
        {
            return false;
        }
        if (changeGameState)
        {
            _matchThreeRunningSystem.AnimateTime();
        }

        if (hasExplosive)
        {
            ExplodeSwapped(explosives, pickedTiles);
        }

        pendingSmartBombList.Clear();
        for (int i = 0; i < matches.Count; i++)
        {
            SmartBomb smartBomb = GetSmartBomb(matches[i], pickedTiles);
            if (smartBomb != null)
            {
                pendingSmartBombList.Add(smartBomb);
            }
        }
        for (int i = 0; i < matches.Count; i++)
        {
            for (int j = 0; j < matches[i].Count; j++)
            {
                Tile tile = matches[i][j];
                if (!pendingSmartBombList.ContainChosenTile(tile))
                {
                    tile.Despawn(tile.tileEntityData, false);
                }
            }
        }
        RecreatePendingSmartBomb();
        return true;
    }

    /// <summary>
    /// Turns each pending bomb's chosen tile into its bomb: the tile counts as matched (its
    /// neighbours are hit and goals count it) and the bomb takes its cell.
    /// </summary>
    public void RecreatePendingSmartBomb()
    {
        for (int i = 0; i < pendingSmartBombList.Count; i++)
        {
            SmartBomb smartBomb = pendingSmartBombList[i];
            Tile chosen = smartBomb.chosenTile;
            if (chosen == null || !chosen.IsAlive)
            {
                continue;
            }
            chosen.DespawnNeighbourTile(chosen.tileEntityData);
            chosen.DespawnTileOnly();
            ExplosiveTile explosive = chosen.TurnToNewExplosive(_asset.GetExplosiveData(smartBomb.explosiveType), smartBomb, true);
            explosive.FireBombSpawnedEvent();
        }
        pendingSmartBombList.Clear();
    }

    /// <summary>
    /// The swap with the most tiles matched, or null when no move is left. With includeExplosive a
    /// bomb that can be swapped (it goes off whatever it is swapped with) is a move too.
    /// </summary>
    public SwapTilePair GetBestSwapTile(bool includeExplosive = true)
    {
        SwapTilePair best = null;
        int bestCount = 0;
        foreach (Tile tile in GetAllTiles())
        {
            if (!tile.IsInteractable() || !tile.IsMoveable())
            {
                continue;
            }
            Tile pair;
            int count = tile.GetSwapSolutionAvailable(out pair);
            if (count > bestCount && pair.IsMoveable())
            {
                bestCount = count;
                best = new SwapTilePair(tile, pair);
            }
            else if (best == null && includeExplosive && tile.IsExplosive)
            {
                best = new SwapTilePair(tile, tile);
            }
        }
        return best;
    }

    /// <summary>
    /// For tapping: the tile whose tap turns the most tiles, or null.
    /// </summary>
    public Tile GetBestTile()
    {
        Tile best = null;
        int bestCount = 0;
        foreach (Tile tile in GetAllTiles())
        {
            int count = tile.IsInteractable() ? tile.GetSolutionAvailable() : 0;
            if (count > bestCount)
            {
                bestCount = count;
                best = tile;
            }
        }
        return best;
    }

    /// <summary>
    /// Two bombs swapped make a combo, set off by the stronger (rainbow, rocket, stripe, area); one
    /// bomb goes off with the tile it was swapped with.
    /// </summary>
    private void ExplodeSwapped(List<Tile> explosives, List<Tile> pickedTiles)
    {
        Tile leader = explosives[0];
        Tile partner = pickedTiles != null && pickedTiles.Count > 0 ? pickedTiles[0] : null;
        if (explosives.Count > 1)
        {
            partner = explosives[1];
            if (ComboRank((ExplosiveTile)partner) < ComboRank((ExplosiveTile)leader))
            {
                partner = explosives[0];
                leader = explosives[1];
            }
        }
        leader.Despawn(leader.tileEntityData, true, false, true, NeighbourDirection.SELF, partner);
    }

    private static int ComboRank(ExplosiveTile tile)
    {
        switch (tile.ExplosiveData.explosiveType)
        {
            case ExplosiveType.RAINBOW: return 0;
            case ExplosiveType.FLYING: return 1;
            case ExplosiveType.STRIPE: return 2;
            default: return 3;
        }
    }

    /// <summary>
    /// The bomb a match earns by its shape: a line of five or more a rainbow, lines both ways an area
    /// bomb, a line of four a stripe, a square a rocket. Null for a plain match or when the level's
    /// assets lack that bomb or every tile of the match is decorated or a bomb.
    /// </summary>
    private SmartBomb GetSmartBomb(Solution match, List<Tile> pickedTiles)
    {
        int longestRow = 0, longestColumn = 0;
        bool square = false;
        for (int i = 0; i < match.Count; i++)
        {
            Tile tile = match[i];
            longestRow = System.Math.Max(longestRow, RunLength(match, tile, 1, 0));
            longestColumn = System.Math.Max(longestColumn, RunLength(match, tile, 0, 1));
            square = square || (Find(match, tile.column + 1, tile.row) != null && Find(match, tile.column, tile.row + 1) != null && Find(match, tile.column + 1, tile.row + 1) != null);
        }

        ExplosiveType type = ExplosiveType.NONE;
        MatchDirection direction = longestRow >= longestColumn ? MatchDirection.HORIZONTAL : MatchDirection.VERTICAL;
        if (longestRow >= 5 || longestColumn >= 5)
        {
            type = ExplosiveType.RAINBOW;
        }
        else if (longestRow >= 3 && longestColumn >= 3)
        {
            type = ExplosiveType.AREA;
            direction = MatchDirection.BOTH;
        }
        else if (longestRow == 4 || longestColumn == 4)
        {
            type = ExplosiveType.STRIPE;
        }
        else if (square)
        {
            type = ExplosiveType.FLYING;
        }
        if (type == ExplosiveType.NONE || _asset.GetExplosiveData(type) == null)
        {
            return null;
        }

        SmartBomb smartBomb = new SmartBomb(type, match, pickedTiles);
        smartBomb.matchDirection = direction;
        if (smartBomb.chosenTile.IsExplosive || smartBomb.chosenTile.HasDecoration())
        {
            Tile plain = match.Find(x => !x.IsExplosive && !x.HasDecoration());
            if (plain == null)
            {
                return null;
            }
            smartBomb.SetChosenTile(plain);
        }
        return smartBomb;
    }

    private static int RunLength(Solution match, Tile tile, int stepColumn, int stepRow)
    {
        int length = 1;
        for (int k = 1; Find(match, tile.column + k * stepColumn, tile.row + k * stepRow) != null; k++)
        {
            length++;
        }
        for (int k = 1; Find(match, tile.column - k * stepColumn, tile.row - k * stepRow) != null; k++)
        {
            length++;
        }
        return length;
    }

    private static Tile Find(Solution match, int column, int row)
    {
        return match.Find(x => x.column == column && x.row == row);
    }

    /// <summary>
    /// Each tile on the board once, however many cells it covers.
    /// </summary>
    private List<Tile> GetAllTiles()
    {
        List<Tile> tiles = new List<Tile>();
        grids.ExecuteActionOnAllTile(tile =>
        {
            if (!tiles.Contains(tile))
            {
                tiles.Add(tile);
            }
        });
        return tiles;
    }
}
