/*
 * Runs the rainbow bomb: trail effects are summoned one at a time from the bomb to every tile of
 * one colour. The coroutine waits until each trail finishes, marks that trail's tile, and then
 * clears the tiles and the bomb. Exploding picks a random matchable colour, while ExplodingSwap
 * uses the swap partner's colour. When the partner is another rainbow, ExplodingSwap plays a
 * double trail effect, fires the combo signal and calls the board's DespawnAllTiles. When the
 * partner is another explosive, each same-coloured tile is turned into a copy of that explosive
 * before the tiles are despawned. Both coroutines hold the game in ON_EXPLODE and end with
 * FinishExploding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zenject;
using Fentaza.Dreamscapes.Audio;

public class RainbowRadius : ExplosionRadius {

    #region INJECTION
	[Inject]
    private DiContainer _container;
		
    [Inject]
    private MatchThreeSpecialSetting _specialSetting;

    [Inject]
    private SmartBombController _smartBombController;
    
	[Inject]
    private SolutionCheckerSystem _solutionCheckerSystem;

    [Inject]
    private MatchThreeBoard _board;

    [Inject]
    private BoardPool _boardPool;

    [Inject]
    private MatchPoolAudioControlSystem matchPoolAudioSystem;
    #endregion

	public GameObject rainbowLinePrefab;

	public GameObject rainbowTrailEffectPrefab;

    /// <summary>
    /// Chooses the double-rainbow visual in ExplodingSwap: 1 sends trails back and forth between
    /// the two bombs, and 2 sends rings of eight trails outward from their midpoint.
    /// </summary>
    [Range(1,2)]
    public int doubleRainbowEffectType = 1;
	protected override IEnumerator Exploding(ExplosiveTile explosionData, GridTile grid, bool useDelay = true) {
		_gameController.ChangeGameState(GameState.ON_EXPLODE);
        // The bomb plays its match idle animation for the whole sequence and stops just before the
        // tiles are cleared.
        explosionData.SetMatchIdleAnimation(true);
		if (useDelay) {
			yield return AddDelay(_specialSetting.rainbowInitialDelay);
		}

        SetParticleOn(true);
        TileData chosen = _boardPool.GetRandomMatchable();
        List<Tile> tiles = _boardPool.GetAllTileWithTileData(chosen);
        List<RainbowTrailEffect> lines = new List<RainbowTrailEffect>();
        int tileCount = tiles.Count;
		WaitForSeconds wait = new WaitForSeconds(_specialSetting.rainbowSummonLineDelay);
        // Each trail is followed by one rainbowSummonLineDelay wait, so with 5 tiles and a 0.1 s
        // delay the last trail starts about 0.4 s after the first.
        for (int a = 0; a < tileCount; a++) {
            if (tiles[a] != null) {
                GameObject lineObj = _container.InstantiatePrefab(rainbowTrailEffectPrefab);
                RainbowTrailEffect line = lineObj.GetComponent<RainbowTrailEffect>();
                lineObj.transform.SetParent(transform, true);
                line.Summon(transform.position, tiles[a].transform.position);
                lines.Add(line);

                yield return wait;
            }
        }

        bool animationFinished = false;
        int lineCount = lines.Count;
        // Polls once per frame until every trail reports finishAnimating. hasChanged makes each
        // tile's selected animation start only once, on the first frame its trail is done.
        do {
            animationFinished = true;
            for (int a = 0; a < lineCount; a++) {
                if (lines[a].finishAnimating) {
                    if (!lines[a].hasChanged) {
                        lines[a].hasChanged = true;
                        if (tiles[a] != null) {
                            tiles[a].AnimateSelected(true);
                        }
                    }
                }
                else {
                    animationFinished = false;
                }
            }
            
            yield return null;
        } while (!animationFinished);

        yield return new WaitForSeconds(_specialSetting.rainbowNormalDelay);
        for (int a = 0; a < lines.Count; a++){
            // Trail objects are destroyed before the tiles, the bomb and its cell are cleared.
            Destroy(lines[a].gameObject);
        }

		explosionData.SetMatchIdleAnimation(false);
        for (int a = 0; a < tileCount; a++) {
            if (tiles[a] != null) {
                tiles[a].AnimateSelected(false);
                tiles[a].Despawn(expData);
            }
        }
        explosionData.Disappear(true);
		grid.Despawn(true);
		matchPoolAudioSystem.PlayExplosiveAudio(ExplosiveType.RAINBOW);
		FinishExploding();
	}

	protected override IEnumerator ExplodingSwap(ExplosiveTile explosionData, GridTile grid, Tile swapPair, bool useDelay = true) {
		_gameController.ChangeGameState(GameState.ON_EXPLODE);
		explosionData.SetMatchIdleAnimation(true);
		if (useDelay) {
			yield return AddDelay(_specialSetting.rainbowInitialDelay);
		}

        SetParticleOn(true);
        if (swapPair is ExplosiveTile) {
			ExplosiveTile expt = (ExplosiveTile)swapPair;

			if (expt.ExplosiveData.explosiveType == ExplosiveType.RAINBOW) {
                expt.isExploded = true;
                expt.SetMatchIdleAnimation(true);
                List<RainbowTrailEffect> lines = new List<RainbowTrailEffect>();
                WaitForSeconds waitDoubleRainbow = new WaitForSeconds(_specialSetting.doubleRainbowSummonTrailDelay);

                if (doubleRainbowEffectType == 1) {
                    // Even-numbered trails go from this bomb to the partner and odd-numbered ones
                    // go back, with one delay after each.
                    for (int a = 0; a < _specialSetting.doubleRainbowTrailCount; a++) {
                        GameObject lineObj = _container.InstantiatePrefab(rainbowTrailEffectPrefab);
                        RainbowTrailEffect line = lineObj.GetComponent<RainbowTrailEffect>();
                        lineObj.transform.SetParent(transform, true);
                        if (a % 2 == 0) {
                            line.Summon(transform.position, swapPair.transform.position);
                        }
                        else {
                            line.Summon(swapPair.transform.position, transform.position);
                        }
                        lines.Add(line);
                        yield return waitDoubleRainbow;
                    }
                }
                else if (doubleRainbowEffectType == 2) {
                    Vector3 originPos = (transform.position + swapPair.transform.position) / 2f;
                    float trailDistance = 10f;
                    int directionCount = 8;
                    for (int a = 0; a < _specialSetting.doubleRainbowTrailCount; a++) {
                        for (int b = 0; b < directionCount; b++) {
                            // Direction b is Vector3.up rotated clockwise by 45° times b (360 /
                            // 8), so the trails point up, up-right, right and so on around the
                            // circle, each 10 units long. One full ring is summoned per delay.
                            Vector3 direction = Quaternion.Euler(0, 0, -(360f / (float)directionCount) * b) * Vector3.up;
                            Vector3 destination = originPos + (direction * trailDistance);
                            GameObject lineObj = _container.InstantiatePrefab(rainbowTrailEffectPrefab);
                            RainbowTrailEffect line = lineObj.GetComponent<RainbowTrailEffect>();
                            lineObj.transform.SetParent(transform, true);
                            line.Summon(originPos, destination);
                            lines.Add(line);
                        }
                        yield return waitDoubleRainbow;
                    }
                }


                RainbowTrailEffect animatedLine = null;
                // lines.Find returns the first trail still animating. The loop exits once none is
                // left, after at least one frame.
                do {
                    animatedLine = lines.Find(x => x.finishAnimating == false);
                    yield return null;
                } while (animatedLine != null);

                int lineCount = lines.Count;
                for (int a = 0; a < lines.Count; a++) {
                    Destroy(lines[a].gameObject);
                }
                // The signal carries this bomb, the partner and this bomb's cell, which
                // BombComboEffectManager uses as source, target and combo cell.
                bombComboExecutedSignal.Fire(explosionData, expt, grid);
				explosionData.SetMatchIdleAnimation(false);
                expt.SetMatchIdleAnimation(false);
                grid.Despawn(true);
                swapPair.grid.Despawn(true);

                explosionData.Disappear(true);
                swapPair.Disappear(true);
                // Runs only after both bombs and their cells have been despawned.
                _board.DespawnAllTiles();
            }
			else {
                // The partner is inserted at the front when the lookup leaves it out, so it always
                // gets a trail.
                List<Tile> tiles = _boardPool.GetAllTileWithTileData(swapPair.tileData, true);
                if (!tiles.Contains(swapPair)) {
                    tiles.Insert(0, swapPair);
                }
                List<RainbowTrailEffect> lines = new List<RainbowTrailEffect>();
                int tileCount = tiles.Count;
                WaitForSeconds wait = new WaitForSeconds(_specialSetting.rainbowSummonLineDelay);
                for (int a = 0; a < tileCount; a++) {
                    if (tiles[a] != null) {
                        // Decorated tiles get no trail unless they are the partner itself.
                        if (!tiles[a].HasDecoration() || tiles[a].Equals(swapPair)) {
                            GameObject lineObj = _container.InstantiatePrefab(rainbowTrailEffectPrefab);
                            RainbowTrailEffect line = lineObj.GetComponent<RainbowTrailEffect>();
                            line.hasChanged = false;
                            lineObj.transform.SetParent(transform, true);
                            line.Summon(transform.position, tiles[a].transform.position);
                            lines.Add(line);

                            yield return wait;
                        }
                    }                    
                }

                List<Tile> changedTile = new List<Tile>();

                bool animationFinished = false;

                int lineCount = lines.Count;
                do {
                    animationFinished = true;
                    for (int a = 0; a < lineCount; a++) {
                        if (lines[a].finishAnimating) {
                            if (!lines[a].hasChanged) {
                                lines[a].hasChanged = true;
                                if (tiles[a] != null) {
                                    // The partner and any non-matchable tile are only highlighted
                                    // and queued in changedTile. Every other undecorated tile is
                                    // replaced by a new explosive of the partner's type, given the
                                    // partner's tile data as its colour and a smart bomb aimed at
                                    // itself, marked as clown-created and announced with the
                                    // spawned event.
                                    if (tiles[a].Equals(swapPair) || !tiles[a].IsEntityMatchable()) {
                                        changedTile.Add(tiles[a]);
                                        tiles[a].AnimateSelected(true);
                                    }
                                    else {
                                        if (!tiles[a].HasDecoration()) {
                                            tiles[a].DespawnTileOnly();
                                            SmartBomb s = _smartBombController.GetSmartBomb(expt);
                                            s.SetChosenTile(tiles[a]);
                                            ExplosiveTile newTile = tiles[a].TurnToNewExplosive(expt.ExplosiveData, s, false);
                                            newTile.SetColorTile(expt.tileData);
                                            // Stripe copies have their direction re-randomised.
                                            if (newTile is StripeExplosiveTile) {
                                                ((StripeExplosiveTile)newTile).ReRandomDirection();
                                            }
                                            newTile.AnimateSelected(true);
                                            newTile.SetToClownCreatedExplosive();
                                            newTile.FireBombSpawnedEvent();
                                            changedTile.Add(newTile);
                                        }
                                    }
                                }          
                            }
                        }
                        else {
                            animationFinished = false;
                        }
                    }

                    yield return null;
                } while (!animationFinished);

                // Waits delayRainbowChangeToExplosive so the new explosives are visible before
                // everything in changedTile is despawned.
                yield return new WaitForSeconds(_specialSetting.delayRainbowChangeToExplosive);
                lineCount = lines.Count;
                for (int a = 0; a < lines.Count; a++) {
                    Destroy(lines[a].gameObject);
                }

                explosionData.SetMatchIdleAnimation(false);
                int changeCount = changedTile.Count;
                for (int a = 0; a < changeCount; a++) {
                    changedTile[a].AnimateSelected(false);
                    changedTile[a].Despawn();
                }

                explosionData.Disappear(true);
                grid.Despawn(true);
            }
		}
		else {
            // A non-explosive partner: its colour's tiles get trails and are cleared as in
            // Exploding, after the pending smart bomb step below.
            List<Tile> tiles = _boardPool.GetAllTileWithTileData(swapPair.tileData);
            List<RainbowTrailEffect> lines = new List<RainbowTrailEffect>();
            int tileCount = tiles.Count;
            WaitForSeconds wait = new WaitForSeconds(_specialSetting.rainbowSummonLineDelay);
            for (int a = 0; a < tileCount; a++) {
                if (tiles[a] != null) {
                    GameObject lineObj = _container.InstantiatePrefab(rainbowTrailEffectPrefab);
                    RainbowTrailEffect line = lineObj.GetComponent<RainbowTrailEffect>();
                    lineObj.transform.SetParent(transform, true);
                    line.Summon(transform.position, tiles[a].transform.position);
                    lines.Add(line);

                    yield return wait;
                }
            }

            bool animationFinished = false;
            int lineCount = lines.Count;
            do {
                animationFinished = true;
                for (int a = 0; a < lineCount; a++) {
                    if (lines[a].finishAnimating) {
                        if (!lines[a].hasChanged) {
                            lines[a].hasChanged = true;
                            if (tiles[a] != null) {
                                tiles[a].AnimateSelected(true);
                            }
                        }
                    }
                    else {
                        animationFinished = false;
                    }
                }

                yield return null;
            } while (!animationFinished);

            yield return new WaitForSeconds(_specialSetting.rainbowNormalDelay);
            lineCount = lines.Count;
            for (int a = 0; a < lines.Count; a++) {
                Destroy(lines[a].gameObject);
            }

            // Solve pending for this bomb position if has
            int pendingBombCount = _solutionCheckerSystem.pendingSmartBombList.Count;
            if (pendingBombCount > 0) {
                // Tiles that a pending smart bomb has chosen are taken out of the clear list, and
                // then the solution checker's RecreatePendingSmartBomb runs.
                for (int a = 0; a < pendingBombCount; a++) {
                    if (_solutionCheckerSystem.pendingSmartBombList[a].chosenTile != null && tiles.Contains(_solutionCheckerSystem.pendingSmartBombList[a].chosenTile)) {
                        tiles.Remove(_solutionCheckerSystem.pendingSmartBombList[a].chosenTile);
                    }
                }
                _solutionCheckerSystem.RecreatePendingSmartBomb();
            }

            explosionData.SetMatchIdleAnimation(false);

            // The count is read again because the pending step may have shortened the list.
            tileCount = tiles.Count;
            for (int a = 0; a < tileCount; a++) {
                tiles[a].AnimateSelected(false);
                tiles[a].Despawn(expData);
            }
            explosionData.Disappear(true);
			grid.Despawn(true);

			matchPoolAudioSystem.PlayExplosiveAudio(ExplosiveType.RAINBOW);
		}
		// All three swap branches reach this call, so every swap path ends the explosion here.
		FinishExploding();
	}
}
