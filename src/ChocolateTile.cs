using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

/// <summary>
/// Chocolate spreads into neighbouring tiles at each end of turn (ChocolateTileController).
/// </summary>
public class ChocolateTile : Tile
{
    /// <summary>
    /// Shared by every chocolate. Init resets both statics.
    /// </summary>
    public static List<ChocolateTile> allChocolates;
    public static bool chocolateDestroyed;
    
    [Inject] private MatchThreeSpecialSetting _specialSetting;
    
    public static void Init()
    {
        chocolateDestroyed = false;
        if (allChocolates != null) allChocolates.Clear();
    }

    private void OnEnable()
    {
        if (allChocolates == null) allChocolates = new List<ChocolateTile>();
        allChocolates.Add(this);
    }

    private void OnDisable() {
        // Disabling any chocolate counts as destroying one.
        chocolateDestroyed = true;
        allChocolates.Remove(this);
    }

    private bool IsValidToChangeToChocolate(Tile tile)
    {
        // A neighbour qualifies only if it is matchable, undecorated and movable.
        return (tile.IsMatchable() && !tile.HasDecoration() && tile.IsMoveable(false));
    }

    /// <summary>
    /// The neighbours this chocolate can spread into at the end of a turn.
    /// </summary>
    public List<Tile> GetChocolateCandidates()
    {
        var candidates = new List<Tile>();
        var topTile = GetNeighbourTile(NeighbourDirection.TOP);
        if (topTile != null)
        {
            if (IsValidToChangeToChocolate(topTile))
            {
                candidates.Add(topTile);
            }
        }

        var bottomTile = GetNeighbourTile(NeighbourDirection.BOTTOM);
        if (bottomTile != null)
        {
            if (IsValidToChangeToChocolate(bottomTile))
            {
                candidates.Add(bottomTile);
            }
        }

        var leftTile = GetNeighbourTile(NeighbourDirection.LEFT);
        if (leftTile != null)
        {
            if (IsValidToChangeToChocolate(leftTile))
            {
                candidates.Add(leftTile);
            }
        }

        var rightTile = GetNeighbourTile(NeighbourDirection.RIGHT);
        if (rightTile != null)
        {
            if (IsValidToChangeToChocolate(rightTile))
            {
                candidates.Add(rightTile);
            }
        }

        return candidates;
    }

    public bool IsValidToSpreadChocolate()
    {
        return GetChocolateCandidates().Count > 0;
    }
}
