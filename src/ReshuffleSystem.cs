using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;
using MatchThreeSignal = Fentaza.Dreamscapes.MatchThreeSignal;

/// <summary>
/// When no move is left, shuffles the plain tiles among their cells until the board has a move and
/// no ready-made match. Also the magic swap the board set-up uses to plant a move.
/// </summary>
public class ReshuffleSystem
{
    [Inject] private MatchThreeBoard grids;
    [Inject] private BoardPool _boardPool;
    [Inject] private MatchThreeSetting _matchThreeSetting;
    [Inject] private GameController _gameController;
    [Inject] private SolutionCheckerSystem _solutionCheckerSystem;
    [Inject] private MatchThreeRunningSystem _matchThreeRunningSystem;
    [Inject] private CoroutineManager _coroutineManager;
    [Inject] private MatchThreeSignal.ReshuffleBeginSignal reshuffleBeginSignal;
    [Inject] private MatchThreeSignal.ReshuffleEndSignal reshuffleEndSignal;

    /// <summary>
    /// Shuffles tried before moves are planted with magic swaps.
    /// </summary>
    private const int SHUFFLE_ATTEMPTS = 10;

    public bool isShuffling;

    public void Reshuffle()
    {
        isShuffling = true;
        _gameController.ChangeGameState(GameState.ON_RESHUFFLE);
        reshuffleBeginSignal.Fire();
        _coroutineManager.StartCoroutine(Reshuffling());
    }

    private IEnumerator Reshuffling()
    {
        yield return new WaitForSeconds(_matchThreeSetting.reshuffleInitialDelay);
        List<Tile> tiles = _boardPool.GetAllAnimatableTile().FindAll(x => !x.IsExplosive && x.IsMoveable());
        tiles.ForEach(x => x.Reshuffle_GrowShrinkAnimation(true));
        yield return new WaitForSeconds(_matchThreeSetting.reshuffleShrinkAnimationDuration + _matchThreeSetting.reshuffleShrinkDelay);

        bool solved = false;
        for (int attempt = 0; attempt < SHUFFLE_ATTEMPTS && !solved; attempt++)
        {
            for (int i = tiles.Count - 1; i > 0; i--)
            {
                WarpSwap(tiles[i], tiles[Random.Range(0, i + 1)]);
            }
            solved = IsSolved();
        }
        for (int attempt = 0; attempt < SHUFFLE_ATTEMPTS && !solved; attempt++)
        {
            PlantMove();
            solved = IsSolved();
        }
        if (!solved)
        {
            Debug.LogError("Reshuffle found no move");
        }

        tiles.ForEach(x => x.Reshuffle_GrowShrinkAnimation(false));
        yield return new WaitForSeconds(_matchThreeSetting.reshuffleShrinkAnimationDuration + _matchThreeSetting.reshuffleAdditionDelay);
        reshuffleEndSignal.Fire();
        isShuffling = false;
        _gameController.ChangeGameState(GameState.ON_GAMEPLAY);
        _matchThreeRunningSystem.AnimateTime();
    }

    private bool IsSolved()
    {
        return _solutionCheckerSystem.GetAllMatch().Count == 0 && _solutionCheckerSystem.GetBestSwapTile(false) != null;
    }

    private void PlantMove()
    {
        List<Tile> candidates = new List<Tile>();
        List<SwapTilePairList> pairCandidates = new List<SwapTilePairList>();
        grids.ExecuteActionOnAllTile(tile =>
        {
            SwapTilePairList swapPair = tile.HasReshuffleSwap();
            if (swapPair != null && !candidates.Contains(tile))
            {
                candidates.Add(tile);
                pairCandidates.Add(swapPair);
            }
        });
        ReshuffleMagicSwap(candidates, pairCandidates);
    }

    /// <summary>
    /// Picks one candidate and its three listed tiles (two in a line with it, one beside it) and
    /// swaps tiles of the first one's kind into the other two places, so moving the third into the
    /// candidate's cell makes a line. Returns the index used, or -1 when there is none.
    /// </summary>
    public int ReshuffleMagicSwap(List<Tile> candidates, List<SwapTilePairList> pairCandidates)
    {
        if (candidates.Count == 0)
        {
            return -1;
        }
        int index = Random.Range(0, candidates.Count);
        SwapTilePairList pair = pairCandidates[index];
        Tile model = pair[0].tile1;
        List<Tile> kept = new List<Tile> { candidates[index], pair[0].tile1, pair[1].tile1, pair[2].tile1 };
        for (int i = 1; i < 3; i++)
        {
            Tile place = pair[i].tile1;
            if (place.IsTileSame(model))
            {
                continue;
            }
            Tile donor = _boardPool.GetAllAnimatableTile().Find(x => x.IsTileSame(model) && !x.IsExplosive && x.IsMoveable() && !kept.Contains(x));
            if (donor != null)
            {
                kept.Add(donor);
                WarpSwap(donor, place);
            }
        }
        return index;
    }

    /// <summary>
    /// Both tiles change cells at once; the cells' tiled count is taken down first, as each cell
    /// counts its new tile in again.
    /// </summary>
    private void WarpSwap(Tile tile1, Tile tile2)
    {
        if (tile1 != tile2)
        {
            _boardPool.AddOnTiled(-2);
            Tile.SwapTilePosition(tile1, tile2, true);
        }
    }
}
