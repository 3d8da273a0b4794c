/*
 * Finds and shows a hint for a playable move. SmartBomb, SmartBombList, Solution and SolutionList
 * group tiles into matches and pick a lead tile for each. SolutionTracker starts a coroutine once
 * the state becomes ON_PLAYER_CHOOSE, and stops it when that state is being left or on
 * ON_RESHUFFLE. The coroutine asks SolutionCheckerSystem for the best tap tile or swap pair, waits
 * solutionInterval seconds of play, then moves the particle objects onto the suggestion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class SmartBomb {
    public ExplosiveType explosiveType;
    public List<Tile> solution;
    public GridTile chosenGrid;
    public Tile chosenTile;
    public TileData tileColor;
    public MatchDirection matchDirection;
    public bool fromSwap;

    public SmartBomb() {
        explosiveType = ExplosiveType.NONE;
        solution = new Solution();
        chosenGrid = null;
        chosenTile = null;
    }

    public SmartBomb(ExplosiveType explosiveType, List<Tile> solution, List<Tile> pickedTiles = null) {
        this.explosiveType = explosiveType;
        SetSolution(solution, pickedTiles);
    }

    /// <summary>
    /// Copies the tile's data and grid. Passing null clears the tile and grid but leaves tileColor
    /// as it was.
    /// </summary>
    public void SetChosenTile(Tile t) {
        if (t != null) {
            chosenTile = t;
            tileColor = t.tileData;
            if (chosenTile.grid != null) {
                chosenGrid = chosenTile.grid;
            } else {
                chosenGrid = null;
            }
        } else {
            chosenTile = null;
            chosenGrid = null;
        }
    }

    /// <summary>
    /// Picks the lead tile: first a solution tile the player picked, which also sets fromSwap;
    /// failing that, the first undecorated tile; failing that, index 0. Example: solution [A
    /// decorated, B, C] with no picks chooses B, and with all three decorated it chooses A. An
    /// empty solution clears the choice.
    /// </summary>
    void SetSolution(List<Tile> sol, List<Tile> pickedTiles = null) {
        this.solution = sol;
        int count = sol.Count;
        if (count > 0) {
            if (pickedTiles != null && pickedTiles.Count > 0) {
                Tile pick = solution.Find((x) => {
                    return pickedTiles.Contains(x);
                });

                if (pick != null) {
                    fromSwap = true;
                    SetChosenTile(pick);
                } else {
                    int startIndex = 0;
                    for (int i = 0; i < count; i++) {
                        if (!sol[i].HasDecoration()) {
                            startIndex = i;
                            break;
                        }
                    }
                    SetChosenTile(sol[startIndex]);
                }
            } else {
                int startIndex = 0;
                for (int i = 0; i < count; i++) {
                    if (!sol[i].HasDecoration()) {
                        startIndex = i;
                        break;
                    }
                }
                SetChosenTile(sol[startIndex]);
            }
        } else {
            SetChosenTile(null);
        }
    }

    /// <summary>
    /// True when any tile of the solution is explosive; a null solution gives false.
    /// </summary>
    public bool HasExplosion() {
        if (solution != null) {
            int count = solution.Count;
            for (int i = 0; i < count; i++) {
                if (solution[i].IsExplosive) {
                    return true;
                }
            }
        }
        return false;
    }
}

public class SmartBombList : List<SmartBomb> {

    /// <summary>
    /// Searches every bomb's whole solution, while ContainChosenTile below compares only each
    /// bomb's lead tile.
    /// </summary>
    public bool ContainTile(Tile tile) {
        for (int i = 0; i < Count; i++) {
            if (this[i].solution.Contains(tile)) {
                return true;
            }
        }
        return false;
    }

    public bool ContainChosenTile(Tile tile) {
        for (int i = 0; i < Count; i++) {
            if (this[i].chosenTile == tile) {
                return true;
            }
        }
        return false;
    }
}

public class Solution : List<Tile> {
    /// <summary>
    /// Keeps the list free of duplicates, so Combine adds only tiles not yet present.
    /// </summary>
    public void TryToAddTile(Tile tile) {
        if (!Contains(tile)) {
            Add(tile);
        }
    }

    /// <summary>
    /// Returns false when the tile forms no match of its own or this solution is empty. Otherwise
    /// the tile qualifies if a member has the same type and is adjacent to it, or if the tile's own
    /// match shares a tile with this solution.
    /// </summary>
    public bool ValidForCombine(Tile tile) {
        int count = Count;
        bool valid = true;
        Solution resultingSolution = tile.CheckMatch(false);

        if (resultingSolution != null) {
            // The tested tile joins its own match, so the overlap test also counts the tile
            // itself.
            resultingSolution.Add(tile);
            for (int i = 0; i < count; i++) {
                valid = this[i].IsTileSame(tile) && this[i].IsAdjacentWith(tile);
                valid = valid || Intersect(resultingSolution);
                if (valid) {
                    return true;
                }
            }
        }

        return false;
    }

    public void Combine(Solution other) {
        if (other != null) {
            int count = other.Count;
            for (int i = 0; i < count; i++) {
                TryToAddTile(other[i]);
            }
        }
    }

    /// <summary>
    /// Compares pairs with Equals, up to Count times other.Count checks, and stops at the first
    /// shared tile.
    /// </summary>
    public bool Intersect(Solution other) {
        int countThis = Count;
        int countOther = other.Count;

        for (int i = 0; i < countThis; i++) {
            for (int j = 0; j < countOther; j++) {
                if (this[i].Equals(other[j])) {
                    return true;
                }
            }
        }
        return false;
    }
}


public class SolutionList : List<Solution> {
    /// <summary>
    /// Walks the solutions in order. An earlier solution that already holds the tile ends the call,
    /// and the first one the tile can combine with receives it. If none accepts it, a new one-tile
    /// solution is appended. For instance, with two solutions that neither hold nor accept the
    /// tile, index reaches 2 and a third solution is added.
    /// </summary>
    public void AddTile(Tile tile) {
        int count = Count;
        int index = 0;

        index = 0;
        while (index < count) {
            if (this[index].Contains(tile)) {
                return;
            } else if (this[index].ValidForCombine(tile)) {
                this[index].TryToAddTile(tile);
                break;
            }
            index++;
        }

        // index reaches count only when the loop ran out without a break.
        if (index >= count) {
            Solution newSolution = new Solution();
            newSolution.Add(tile);
            Add(newSolution);
        }
    }

    public bool ContainsTile(Tile tile) {
        int count = Count;
        for (int i = 0; i < count; i++) {
            if (this[i].Contains(tile)) {
                return true;
            }
        }
        return false;
    }
}

public class SolutionTracker : MonoBehaviour {

    [Inject]
    GameStateBeforeSignal _gameStateBeforeSignal;
    [Inject]
    GameStateSignal _gameStateAftereSignal;
    [Inject]
    MatchThreeSetting _matchThreeSetting;
    [Inject]
    PlayerInputController _playerInputController;
    [Inject]
    GameController _gameController;
    [Inject]
    SolutionCheckerSystem _solutionCheckerSystem;
    [Inject]
    BookKeepingMatchThreeData bookKeepingMatchThreeData;

    float currentTimer;

    public GameObject particleSuggester;
    public GameObject additionalParticleSuggester;

    public float solutionInterval = 5f;

    Coroutine coroutineTracker;

    Tile _chosenTile;
    SwapTilePair _chosenPair;

    private void Start() {
        particleSuggester.SetActive(false);
        additionalParticleSuggester.SetActive(false);

        _gameStateBeforeSignal.Listen(OnGameStateBeforeChanged);
        _gameStateAftereSignal.Listen(OnGameStateAfterChanged);
    }

    void OnDestroy() {
        _gameStateBeforeSignal.Unlisten(OnGameStateBeforeChanged);
        _gameStateAftereSignal.Unlisten(OnGameStateAfterChanged);
    }

    /// <summary>
    /// Stops any running tracker first, so only one hint coroutine runs and its timer restarts.
    /// </summary>
    public void StartTracking() {
        if (coroutineTracker != null) {
            StopCoroutine(coroutineTracker);
        }

        coroutineTracker = StartCoroutine(DelayTrackSolution());
    }

    /// <summary>
    /// Hides both hint particles even when no coroutine was running, and clears the handle so
    /// StartTracking starts fresh.
    /// </summary>
    public void StopTracking() {
        if (coroutineTracker != null) {
            StopCoroutine(coroutineTracker);
        }

        particleSuggester.SetActive(false);
        additionalParticleSuggester.SetActive(false);

        coroutineTracker = null;
    }

    public void SetChosenPair(SwapTilePair stp, bool forceTimer = false) {
        _chosenPair = stp;
    }

    /// <summary>
    /// Leaving ON_PLAYER_CHOOSE hides the hint and stops the timer before the new state takes over.
    /// </summary>
    void OnGameStateBeforeChanged(GameState oldGameState, GameState nextGameState) {
        if (oldGameState == GameState.ON_PLAYER_CHOOSE) {
            StopTracking();
        }
    }

    void OnGameStateAfterChanged(GameState newGameState) {
        if (newGameState == GameState.ON_PLAYER_CHOOSE) {
            StartTracking();
        } else if (newGameState == GameState.ON_RESHUFFLE) {
            StopTracking();
        }
    }

    /// <summary>
    /// In TAP mode the found tile is kept in _chosenTile, and the next tracking run reuses it
    /// instead of asking again. The swap pair found here is not kept.
    /// </summary>
    public bool CheckSolvable() {
        bool hasSolution = false;
        if (_matchThreeSetting.mechanicType == MechanicType.TAP) {
            _chosenTile = _solutionCheckerSystem.GetBestTile();

            hasSolution = _chosenTile != null;
        } else if (_matchThreeSetting.mechanicType == MechanicType.SWAP) {
            SwapTilePair stp = _solutionCheckerSystem.GetBestSwapTile(true);

            hasSolution = stp != null;
        }
        return hasSolution;
    }

    IEnumerator DelayTrackSolution() {
        currentTimer = 0;

        bool hasSolution = false;
        particleSuggester.SetActive(false);
        additionalParticleSuggester.SetActive(false);

        if (_matchThreeSetting.mechanicType == MechanicType.TAP) {

            // A tile left from CheckSolvable or an earlier run is reused. In SWAP mode the pair is
            // always fetched again, replacing any pair given through SetChosenPair.
            if (_chosenTile == null) {
                _chosenTile = _solutionCheckerSystem.GetBestTile();
            }

            hasSolution = _chosenTile != null;
        } else if (_matchThreeSetting.mechanicType == MechanicType.SWAP) {
            _chosenPair = _solutionCheckerSystem.GetBestSwapTile();

            hasSolution = _chosenPair != null;
        }

        if (!hasSolution) {
            Debug.Log("No Solution Bro!!!");
        } else {
            // Time counts only after the tutorial has ended and while the game is in
            // ON_PLAYER_CHOOSE. Other states pause the wait without resetting it.
            while (currentTimer < solutionInterval) {
                if (bookKeepingMatchThreeData.tutorialEnd) {
                    if (_gameController.currentGameState == GameState.ON_PLAYER_CHOOSE) {

                        currentTimer += Time.deltaTime;
                    }
                }
                yield return null;
            }

            if (_matchThreeSetting.mechanicType == MechanicType.TAP) {
                particleSuggester.transform.position = _chosenTile.transform.position;
                particleSuggester.SetActive(true);
            } else if (_matchThreeSetting.mechanicType == MechanicType.SWAP) {
                // Asks again once per frame until the pair is valid or none is returned.
                while (_chosenPair != null && !_chosenPair.IsSwapValid) {
                    Debug.LogError("Invalid Swap Found");
                    _chosenPair = _solutionCheckerSystem.GetBestSwapTile();
                    yield return null;
                }


                if (_chosenPair != null) {
                    if (_chosenPair.tile1 != null && _chosenPair.tile2 != null) {
                        // Both hints show unless both tiles are explosive.
                        if (!_chosenPair.tile1.IsExplosive || !_chosenPair.tile2.IsExplosive) {
                            particleSuggester.transform.position = _chosenPair.tile1.transform.position;
                            particleSuggester.SetActive(true);

                            additionalParticleSuggester.transform.position = _chosenPair.tile2.transform.position;
                            additionalParticleSuggester.SetActive(true);
                        }
                    }
                } else {
                    Debug.LogError("No Swap Found");
                }

            }
        }
        yield return null;
    }

   
}
