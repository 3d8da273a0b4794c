/*
 * Chocolate tiles add themselves to a shared static list while enabled. At the end of a turn,
 * random chocolates that have an eligible neighbour turn one such neighbour into chocolate. A
 * neighbour is eligible when it is matchable, undecorated and moveable. The static
 * chocolateDestroyed flag is set whenever a chocolate is disabled. It lets the spread be skipped
 * for that turn when the special setting requires that no chocolate was destroyed. OnEndTurn
 * clears the flag again, and Init clears both the list and the flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

public class ChocolateTile : Tile
{
    /// <summary>
    /// Shared by every chocolate; the first OnEnable creates it, and afterwards it is only cleared,
    /// never set back to null.
    /// </summary>
    public static List<ChocolateTile> allChocolates;
    public static bool chocolateDestroyed;
    
    [Inject] private MatchThreeSpecialSetting _specialSetting;
    [Inject] private EndTurnSignal _endTurnSignal;
    
    public static void Init()
    {
        chocolateDestroyed = false;
        if (allChocolates != null) allChocolates.Clear();
    }

    /// <summary>
    /// Assigned only when the list grows from empty to one entry, so it holds the OnEndTurn of the
    /// first chocolate enabled; that method reads the static list, so it covers every chocolate.
    /// </summary>
    public static System.Action endTurnAction;
    private void OnEnable()
    {
        if (allChocolates == null) allChocolates = new List<ChocolateTile>();
        allChocolates.Add(this);
        // ChocolateTileController spreads the chocolates at each end of turn; endTurnAction keeps this
        // tile's own spreading at hand.
        if(allChocolates.Count == 1)
        {
            Debug.Log("Chocolate Spawner Listening");
            endTurnAction = OnEndTurn;
        }
    }

    private void OnDisable() {
        // Any chocolate leaving the list, for whatever reason, marks the current turn.
        chocolateDestroyed = true;
        allChocolates.Remove(this);
        if(allChocolates.Count == 0) 
        {
            Debug.Log("Chocolate Spawner Stop!!");
        }
    }

    private bool IsValidToChangeToChocolate(Tile tile)
    {
        return (tile.IsMatchable() && !tile.HasDecoration() && tile.IsMoveable(false));
    }

    private void OnEndTurn()
    {
        // Spreading runs unless a chocolate was removed this turn and the setting makes spreading
        // depend on none being removed.
        if (!chocolateDestroyed || !_specialSetting.requireChocoNotDestroyed)
        {
            Debug.Log("Choosing choco to replicate");
            var validChocolate = new List<ChocolateTile>();
            var q = allChocolates.Count;
            for (var i = 0; i < q; i++)
            {
                if (allChocolates[i].CanChangeNeighbourToChocolate())
                {
                    validChocolate.Add(allChocolates[i]);
                }
            }

            // Example: maxChocolateReplicate 3 with two valid chocolates gives two spreads. Picks
            // are made with replacement from an unchanging list, so one chocolate can be picked
            // twice; on the second pick it converts another neighbour or, with none left, nothing.
            var maxReplicateCount = Mathf.Min(_specialSetting.maxChocolateReplicate, validChocolate.Count);
            for (var i = 0; i < maxReplicateCount; i++)
            {
                var randomn = Random.Range(0, validChocolate.Count);
                validChocolate[randomn].ChangeRandomNeighbourToChocolate();
            }
        }
        // Reset after every end turn whether or not spreading ran, so the flag only ever covers
        // one turn.
        chocolateDestroyed = false;
    }

    private void ChangeRandomNeighbourToChocolate()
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

        if (candidates.Count > 0)
        {
            Debug.Log("I cursed you become a chocolate");
            var randomnChange = Random.Range(0, candidates.Count);
            // The chosen neighbour's content is despawned first, and then the tile is changed to
            // this chocolate's tile data.
            candidates[randomnChange].DespawnTileOnly();
            candidates[randomnChange].ChangeToTile(tileData);
        }
    }

    /// <summary>
    /// Uses the same neighbour test as ChangeRandomNeighbourToChocolate and returns the candidates.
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

    public bool CanChangeNeighbourToChocolate()
    {
        // Rebuilds the full candidate list on each call; the result is true when at least one of
        // the four neighbours qualifies.
        return GetChocolateCandidates().Count > 0;
    }

    public bool IsValidToSpreadChocolate()
    {
        return CanChangeNeighbourToChocolate();
    }
}
