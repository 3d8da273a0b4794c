/*
 * Turns touch input into tile picks and moves on a match-three board, using either a flip mechanic
 * (a chain of adjacent tiles within a length range) or a swap mechanic (two adjacent tiles
 * exchanged). Tick reads the first touch each frame: pressing or holding raycasts to a tile and
 * calls PickTile, and releasing calls InteractTiles. Interactions start coroutines that wait for
 * tile animations and ask the solution checker whether the move counts. If it does not, they
 * revert the tiles; if it does, they fire the player-move signal. _canInput blocks all input while
 * a move or hammer smash is in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.Audio;
using Fentaza.Dreamscapes.MatchThreeSignal;

public class PlayerInputController : IInitializable, ITickable
{
    [Inject] private LevelData _levelData;
    [Inject] private MatchThreeSetting _matchThreeSetting;
    [Inject] private CoroutineManager _coroutineManager;
    [Inject] private GameController _gameController;
    [Inject] private PlayerMoveSignal _playerMoveSignal;
    [Inject] private PlayerPickSignal _playerPickSignal;
    [Inject] private Hammer _hammer;
    [Inject] private SolutionTracker _solutionTracker;
    [Inject] private GameStateSignal _gameStateAftereSignal;
    [Inject(Id = "MainCamera")] private Camera _mainCamera;
    [Inject] private BoardPool _boardPool;
    [Inject] private SolutionCheckerSystem _solutionCheckerSystem;
    [Inject] protected MatchThreeRunningSystem _matchThreeRunningSystem;
    [Inject] private PlayerFirstMoveSignal playerFirstMoveSignal;
    [Inject] private BombDespawnedSignal bombDespawnedSignal;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;
    /// <summary>
    /// In flip mode currentPickedTiles holds the chain in pick order; in swap and hammer mode it
    /// holds at most one selected tile. onPickedTiles holds the tile touched in the current swap
    /// gesture and never grows past one entry.
    /// </summary>
    public List<Tile> currentPickedTiles { get; private set; }
    public List<Tile> onPickedTiles { get; private set; }

    /// <summary>
    /// _canInput gates the whole of Tick. _cancelPick stops further picks for the rest of a touch
    /// once a selection was cancelled mid-drag, and is cleared on the next touch start or release.
    /// </summary>
    private bool _canInput = true, _cancelPick;

    //Flip
    private int _minFlip, _maxFlip;

    //Swap
    private bool _onFirstTap, _onTap, _onRelease;

    /// <summary>
    /// WaitForTileAnimation waits until these counters reach the number of tiles it expects. This
    /// class only resets them, so they must be advanced from elsewhere while it waits.
    /// </summary>
    [HideInInspector] public int flipBackTile;
    public int currentAnimatedTile;

    /// <summary>
    /// The lists are created here, so picks must not arrive before Initialize. The flip limits are
    /// copied so that SetOnHammer can narrow them and later restore them.
    /// </summary>
    public void Initialize()
    {
        currentPickedTiles = new List<Tile>();
        onPickedTiles = new List<Tile>();
        _minFlip = _matchThreeSetting.minFlip;
        _maxFlip = _matchThreeSetting.maxFlip;

        _gameStateAftereSignal.Listen(OnGameStateChange);
    }

    public void Tick()
    {
        if (_canInput)
        {
            // The flags describe one frame only. They are cleared each tick and set only from the
            // first touch's phase, so with no touch nothing happens. A Canceled phase sets no flag
            // and never reaches InteractTiles.
            _onFirstTap = false;
            _onTap = false;
            _onRelease = false;

            //TOUCH
            if (Input.touchCount > 0)
            {
                switch (Input.touches[0].phase)
                {
                    case TouchPhase.Began:
                        _onFirstTap = true;
                        _onTap = true;
                        break;
                    case TouchPhase.Moved:
                        _onTap = true;
                        break;
                    case TouchPhase.Stationary:
                        // The touch is being held in place a little -- no real movement occured.
                        _onTap = true;
                        break;
                    case TouchPhase.Ended:
                        _onRelease = true;
                        break;
                }
            }

            if (_onFirstTap)
            {
                // A new touch clears any cancellation left over from the previous gesture.
                _cancelPick = false;
            }

            // While the finger is down, every frame raycasts at the touch point, so PickTile sees
            // the same tile many times. The pick methods treat a repeat of the last tile as a
            // no-op.
            if (_onTap && !_cancelPick)
            {
                Vector3 touchPos = Input.mousePosition;
                touchPos = (Vector3)Input.touches[0].position;
                // A zero direction makes the 2D raycast a point test at the world position under
                // the touch, limited to the tile layer.
                RaycastHit2D hit = Physics2D.Raycast(_mainCamera.ScreenToWorldPoint(touchPos), Vector2.zero, float.PositiveInfinity, _matchThreeSetting.tileLayerMask);
                
                if (hit) 
                {
                    Tile cachedTile = hit.transform.GetComponent<Tile>();
                    PickTile(cachedTile);
                }
            }
            
            else if (_onRelease)
            {
                // On the release frame _onTap is false, so this branch commits the picked tiles
                // and resets the cancel flag.
                InteractTiles();
                _cancelPick = false;
            }
        }
    }

    void OnGameStateChange(GameState newGameState)
    {
        // Input reopens when play returns to ON_PLAYER_CHOOSE, except when it comes back from
        // ON_PAUSE. A pause and resume therefore leave _canInput as it was before the pause.
        if (newGameState == GameState.ON_PLAYER_CHOOSE && _gameController.prevGameState != GameState.ON_PAUSE)
        {
            _canInput = true;
        }
    }

    void PlayerPick(Tile tile)
    {
        _playerPickSignal.Fire(tile);
    }

    public void SetOnHammer(bool hammer)
    {
        // The hammer flag lives in the shared bookkeeping data, which the swap and interact paths
        // read directly. In hammer mode a flip selection is exactly one tile (min and max both 1);
        // leaving hammer mode restores the configured limits.
        bookKeepingMatchThreeData.onHammer = hammer;

        if (bookKeepingMatchThreeData.onHammer)
        {
            _minFlip = 1;
            _maxFlip = 1;
            Debug.Log("HAMMER TIME");
        }
        else
        {
            _minFlip = _matchThreeSetting.minFlip;
            _maxFlip = _matchThreeSetting.maxFlip;
            Debug.Log("HALT!!!");
        }
    }

    public void PickTile(Tile tile)
    {
        // Picks are ignored outside ON_PLAYER_CHOOSE. A null tile, meaning the hit object has no
        // Tile component, is dropped.
        if (_gameController.currentGameState == GameState.ON_PLAYER_CHOOSE)
            if (tile != null)
            {
                if (_matchThreeSetting.mechanicType == MechanicType.FLIP) 
                    PickFlipTile(tile);
                else if (_matchThreeSetting.mechanicType == MechanicType.SWAP) 
                    PickSwapTile(tile);
            }
    }

    void PickFlipTile(Tile tile)
    {
        // A new tile joins the chain only while the chain is below _maxFlip, only if it is
        // adjacent to the last picked tile, and only if its OnPick returns true.
        if (!currentPickedTiles.Contains(tile))
        {
            if (currentPickedTiles.Count >= _maxFlip) return;
            if (currentPickedTiles.Count > 0 && !currentPickedTiles[currentPickedTiles.Count - 1].IsAdjacentWith(tile)) return;

            if (tile.OnPick()) //onPick bikin ini jadi true
            {
                currentPickedTiles.Add(tile);
                PlayerPick(tile);
            }
        }
        else
        {
            // Touching the first tile again while more than three are picked cancels the whole
            // chain and blocks picking until the finger is lifted.
            if (tile == currentPickedTiles[0] && currentPickedTiles.Count > 3)
            {
                _cancelPick = true;
                CancelSelect();
            }
            else
            {
                // Dragging back onto an earlier tile trims the chain after it. For example, with
                // chain A-B-C-D, touching B removes D and then C. Touching the last tile removes
                // nothing.
                int idx = currentPickedTiles.IndexOf(tile);
                for (int i = currentPickedTiles.Count - 1; i > idx; i--)
                {
                    currentPickedTiles[i].OnCancelPick();
                    currentPickedTiles.RemoveAt(i);
                }
            }
        }
    }

    void PickSwapTile(Tile tile)
    {
        // In normal swap, the tile passed to OnPick as the previous one is the selection kept from
        // an earlier tap, or else this gesture's first tile.
        if (!bookKeepingMatchThreeData.onHammer)
        {
            if (!onPickedTiles.Contains(tile) && !currentPickedTiles.Contains(tile))
            {
                Tile prevTile = null;
                if (currentPickedTiles.Count > 0) prevTile = currentPickedTiles[0];
                else if (onPickedTiles.Count > 0) prevTile = onPickedTiles[0];

                if (tile.OnPick(prevTile))
                {
                    // When this gesture already holds a tile, an adjacent new tile is swapped with
                    // it at once (mid-drag). A non-adjacent one replaces it instead.
                    if (onPickedTiles.Count == 1)
                    {
                        if (!onPickedTiles[0].IsAdjacentWith(tile))
                        {
                            onPickedTiles[0].OnCancelPick();
                            onPickedTiles[0] = tile;
                        }
                        else
                            InteractSwapTile(tile);
                    }
                    else if (onPickedTiles.Count == 0)
                    {
                        onPickedTiles.Add(tile);
                        PlayerPick(tile);
                    }
                }
            }
        }
        else
        {
            if (!onPickedTiles.Contains(tile))
            {
                // In hammer mode only destroyable or decorated tiles can be chosen. The new tile
                // replaces any earlier choice in both lists, and the first such pick counts as the
                // player's first move.
                bool tileHaveDecor = tile.tileData.destroyAble || tile.HasDecoration();

                if(tileHaveDecor && tile.OnPick())
                {
                    if (onPickedTiles.Count > 0)
                    {
                        onPickedTiles[0].OnCancelPick();
                        onPickedTiles[0] = tile;
                    }
                    else
                    {
                        onPickedTiles.Add(tile);
                    }

                    PlayerPick(tile);
                    if(currentPickedTiles.Count == 0)
                    {
                        currentPickedTiles.Add(tile);
                    }
                    else
                    {
                        currentPickedTiles[0].OnCancelPick();
                        currentPickedTiles[0] = onPickedTiles[0];
                    }

                    if(!bookKeepingMatchThreeData.playerAlreadyMove)
                    {
                        bookKeepingMatchThreeData.playerAlreadyMove = true;
                        playerFirstMoveSignal.Fire();
                    }
                }
            }
        }
    }

    public void InteractTiles()
    {
        if (_matchThreeSetting.mechanicType == MechanicType.FLIP) InteractFlipTile();
        else if (_matchThreeSetting.mechanicType == MechanicType.SWAP) InteractSwapTile();
    }

    void InteractFlipTile()
    {
        // Commits a flip chain on release. A chain shorter than _minFlip is dropped unless it
        // contains an explosive tile. For example, with min 3 and no mustFlipToMax, two plain
        // tiles are cancelled, but a single bomb goes ahead.
        int currPickedCount = currentPickedTiles.Count;
        int tileFlipCount = 0;
        bool haveBomb = false;
        if (currPickedCount < _minFlip)
        {
            for (int i = 0; i < currPickedCount; i++)
            {
                if (currentPickedTiles[i].IsExplosive)
                {
                    haveBomb = true;
                    break;
                }
            }
            if (!haveBomb)
            {
                CancelSelect();
                return;
            }
        }

        // With mustFlipToMax, any length other than _maxFlip is dropped, including a lone bomb
        // that passed the check above.
        if (_matchThreeSetting.mustFlipToMax && currPickedCount != _maxFlip)
        {
            CancelSelect();
            return;
        }

        if (currPickedCount > 0)
        {
            if (!bookKeepingMatchThreeData.onHammer)
            {
                // Each picked tile loses its highlight, but only flippable tiles are flipped and
                // counted. The coroutine then waits for exactly that many animations.
                for (int i = 0; i < currPickedCount; i++)
                {
                    currentPickedTiles[i].OnCancelPick();
                    if (currentPickedTiles[i].IsFlipAble())
                    {
                        tileFlipCount++;
                        currentPickedTiles[i].Interact();
                    }
                }
                _coroutineManager.StartCoroutine(WaitForTileAnimation(tileFlipCount));
            }
            else
            {
                // In hammer mode, input stays locked and the single picked tile is smashed. Input
                // reopens when something sets _canInput again, such as SmashTile.
                _canInput = false;
                currentPickedTiles[0].OnCancelPick();
                _hammer.SmashTile(currentPickedTiles[0]);
            }
        }
    }

    void InteractSwapTile(Tile other = null)
    {
        // With no argument this runs on release and reconciles the earlier selection in
        // currentPickedTiles with this gesture's tile in onPickedTiles. PickSwapTile passes the
        // second touched tile instead, to swap mid-drag.
        if (!bookKeepingMatchThreeData.onHammer)
        {
            Tile tile1 = null, tile2 = null;

            if (other == null)
            {
                if (onPickedTiles.Count == 1)
                {
                    if (currentPickedTiles.Count > 0)
                    {
                        tile1 = currentPickedTiles[0];
                        if (onPickedTiles.Count > 0)
                        {
                            // An adjacent gesture tile forms the pair with the selection.
                            if (onPickedTiles[0].IsAdjacentWith(tile1))
                                tile2 = onPickedTiles[0];
                            else
                            {
                                // A different, non-adjacent tile becomes the new selection. The
                                // method returns before the final clear, so the tile also stays in
                                // onPickedTiles, and PickSwapTile compares the next touch against
                                // it.
                                if (onPickedTiles[0] != currentPickedTiles[0])
                                {
                                    currentPickedTiles[0].OnCancelPick();
                                    currentPickedTiles[0] = onPickedTiles[0];
                                    return;
                                }
                                else
                                {
                                    // Tapping the selected tile again passes it on as both halves
                                    // of the pair only if it is explosive. Otherwise the gesture
                                    // is dropped and the selection kept.
                                    if (onPickedTiles[0].IsExplosive)
                                        tile2 = onPickedTiles[0];
                                    else
                                    {
                                        onPickedTiles.Clear();
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no earlier selection, this gesture's tile becomes the selection and
                        // nothing moves yet.
                        currentPickedTiles.Add(onPickedTiles[0]);
                        onPickedTiles.Clear();
                        return;
                    }
                }
            }
            else
            {
                // On the mid-drag path, the gesture's first tile and the newly touched one form
                // the pair.
                tile1 = onPickedTiles[0];
                tile2 = other;
            }

            // The pair is swapped only if both tiles exist and tile1 reports adjacency. Otherwise
            // nothing moves, and the loop at the end still clears the gesture.
            bool swap = tile1 != null && tile2 != null && tile1.IsAdjacentWith(tile2);
            if (swap)
            {
                tile1.OnCancelPick();
                tile2.OnCancelPick();

                SwapTilePair swapPair = new SwapTilePair(tile1, tile2);
                _coroutineManager.StartCoroutine(WaitForSwapAnimation(swapPair));
                // The selection is cleared at once. Input stays locked by the coroutine until the
                // swap is judged.
                CancelSelect();
            }
        }
        else 
        {
            // In hammer mode, a release smashes the selected tile and locks input.
            if(onPickedTiles.Count == 1)
            {
                _canInput = false;
                currentPickedTiles[0].OnCancelPick();
                _hammer.SmashTile(currentPickedTiles[0]);
            }
        }

        // Every path that does not return early ends by unhighlighting and clearing the gesture's
        // tile, so the next touch starts fresh.
        for (int i = onPickedTiles.Count, loopI = 0; loopI < i; loopI++) onPickedTiles[loopI].OnCancelPick();
        onPickedTiles.Clear();
        
    }

    public void SmashTile(Tile tile, bool animateAfterSmash)
    {
        // Finishes a hammer smash: fires the move signal with false, clears the selection and
        // reopens input, then optionally restarts the running system's timed animation.
        _playerMoveSignal.Fire(false);
        CancelSelect();
        _canInput = true;

        if (animateAfterSmash)
        {
            _matchThreeRunningSystem.AnimateTime();
        }
    }

    public void CancelSelect()
    {
        // OnCancelPick is called on each selected tile before the list is emptied.
        for (int i = currentPickedTiles.Count, loopI = 0; loopI < i; loopI++)
            currentPickedTiles[loopI].OnCancelPick();

        currentPickedTiles.Clear();
    }

    #region [[Coroutines]]

    IEnumerator WaitForTileAnimation(int expectedAnimatedTile)
    {
        // Locks input and waits for currentAnimatedTile to reach the number of flipped tiles. It
        // then asks the solution checker about the explosive tiles in the chain and the whole
        // chain.
        _canInput = false;
        bool hasExplosive = false;
        currentAnimatedTile = 0;

        while (currentAnimatedTile < expectedAnimatedTile)
        {
            yield return null;
        }

        List<Tile> selectedExplosiveTile = new List<Tile>();
        int pickTileCount = currentPickedTiles.Count;
        for (int i = 0; i < pickTileCount; i++)
        {
            if (currentPickedTiles[i].IsExplosive)
            {
                hasExplosive = true;
                selectedExplosiveTile.Add(currentPickedTiles[i]);
            }
        }

        // An explosive tile in the chain makes the move stand even when CheckSolution returns
        // false. CheckSolution is still called first every time.
        if (!_solutionCheckerSystem.CheckSolution(selectedExplosiveTile, currentPickedTiles) && !hasExplosive)
        {
            for (int i = 0; i < pickTileCount; i++)
            {
                // Every picked tile is flipped back, not just the flippable ones. For example,
                // with 4 picked tiles of which 3 flipped, it waited for 3 animations above but
                // waits here for flipBackTile to reach 4.
                currentPickedTiles[i].Interact(false);
            }

            while (flipBackTile < pickTileCount)
            {
                yield return null;
            }

            // The counter is reset only on this path, ready for the next revert.
            flipBackTile = 0;
            _canInput = true;
        }
        else
        {
            // On success, input stays locked. OnGameStateChange reopens it when the state returns
            // to ON_PLAYER_CHOOSE.
            _solutionTracker.StopTracking();
            _playerMoveSignal.Fire(true);
        }

        // The chain is cleared only here, because the checks above read it after the animations.
        currentPickedTiles.Clear();
    }

    IEnumerator WaitForSwapAnimation(SwapTilePair swap)
    {
        // For two different tiles, the board pool's settled count drops by two and the tiles
        // exchange positions. The coroutine then waits until OnTiledTile equals expectedTileCount
        // again. Explosive tiles and plain tiles are collected separately for the checker.
        _canInput = false;

        List<Tile> selectedExplosiveTile = new List<Tile>();
        List<Tile> tempPicked = new List<Tile>();

        if (swap.tile1 != swap.tile2)
        {
            _boardPool.AddOnTiled(-2);

            AudioControlManager.Instance.sfxManager.PlaySwapSound(false);
            swap.SwapPosition();

            if (swap.tile1.IsExplosive) selectedExplosiveTile.Add(swap.tile1);
            else tempPicked.Add(swap.tile1);

            if (swap.tile2.IsExplosive) selectedExplosiveTile.Add(swap.tile2);
            else tempPicked.Add(swap.tile2);
        }
        else
        {
            // A self-pair moves nothing and leaves the pool count alone, so the wait below ends at
            // once if the pool was already settled.
            if (swap.tile1.IsExplosive) selectedExplosiveTile.Add(swap.tile1);
            else tempPicked.Add(swap.tile1);
        }

        while (_boardPool.expectedTileCount != _boardPool.OnTiledTile)
        {
            yield return null;
        }

        if (!_solutionCheckerSystem.CheckSolution(selectedExplosiveTile, tempPicked))
        {
            // A failed check plays the reverse sound, swaps the pair back, waits again and reopens
            // input. _cancelPick stops a still-held touch from picking again.
            _cancelPick = true;
            AudioControlManager.Instance.sfxManager.PlaySwapSound(true);
            swap.SwapPosition();

            _boardPool.AddOnTiled(-2);

            while (_boardPool.expectedTileCount != _boardPool.OnTiledTile)
            {
                yield return null;
            }

            _canInput = true;
        }
        else
        {
            // A successful swap counts as the first move if none was made yet.
            if(!bookKeepingMatchThreeData.playerAlreadyMove)
            {
                bookKeepingMatchThreeData.playerAlreadyMove = true;
                playerFirstMoveSignal.Fire();
            }

            // A swap of two explosives reports their combo type with a match-piece source. The
            // cast requires each explosive tile to be an ExplosiveTile.
            if(selectedExplosiveTile.Count == 2)
            {
                ExplosiveTile exp1 = (ExplosiveTile)selectedExplosiveTile[0];
                ExplosiveTile exp2 = (ExplosiveTile)selectedExplosiveTile[1];

                AnalyticsConst.BombSource source = AnalyticsConst.BombSource.MATCH_PIECE;
                bombDespawnedSignal.Fire(AnalyticsUtility.GetBombComboType(exp1, exp2), source);
            }

            _solutionTracker.StopTracking();
            _playerMoveSignal.Fire(true);
        }
    }

    #endregion [[Coroutines]]
}
