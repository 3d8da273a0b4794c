/*
 * An explosion radius that flies a rocket to a board cell chosen by the board pool, first rising
 * above the top of the screen and then dropping onto that cell. All rockets share the static
 * targetedGrids list: cells already claimed are passed to GetImportantGrid, and a cell is removed
 * again once its rocket lands. InitRocketTarget must run before any rocket begins exploding. When
 * swapped with another explosive, the rocket keeps that tile and any radii handed to
 * SendExplosionRadius, and on arrival sets those radii off at the target cell instead of simply
 * clearing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fentaza.Dreamscapes.MatchThreeSignal;
using Zenject;
using Fentaza.Dreamscapes.Audio;

public class FlyingBombRocket : ExplosionRadius {

    #region INJECTION
	[Inject]
    private BoardPool _boardPool;
	[Inject]
	private MatchThreeSpecialSetting _specialSetting; 
    [Inject]
    private SmartBombController _smartBombController;
	[Inject]
	private TileSpawnerSystem _tileSpawnerSystem;
	[Inject]
	private MatchPoolAudioControlSystem matchPoolAudioSystem;
    #endregion

    /// <summary>
    /// Shared by every instance; null until InitRocketTarget creates it.
    /// </summary>
    public static List<GridTile> targetedGrids;
    /// <summary>
    /// Radii queued by SendExplosionRadius. A non-empty list or a reserved explosive makes the
    /// landing run ChangeToBombThenExplode instead of a plain despawn.
    /// </summary>
    private List<ExplosionRadius> sentExplosions;
    private bool isArrive;
    private Vector3 targetSkyPosition;
    private Camera mainCamera;

    private DynamicPoolObject targetIndicatorPoolObject;
	private ExplosiveTile reservedExplosiveData;
	private GridTile importantGrid;
    private SmartBomb sb;

    /// <summary>
    /// True during the first flight leg toward targetSkyPosition; cleared once the rocket comes
    /// within 0.1 units of it.
    /// </summary>
    private bool targetSky = true;

    public bool explodeSwapPair = true;

    public GameObject targetIndicatorParticle;

    public static void InitRocketTarget() {
        targetedGrids = new List<GridTile>();
    }

    protected override void Awake() {
        base.Awake();
        sentExplosions = new List<ExplosionRadius>();
    }

    void Update() {
        if (isExploded) {
            if (this.targetSky) {
                transform.position = Vector3.MoveTowards(transform.position, this.targetSkyPosition, _specialSetting.flyingRocketSpeed * Time.deltaTime);
                Quaternion rot = Quaternion.LookRotation(Vector3.forward, targetSkyPosition - transform.position);
                transform.rotation = rot;
                if (Mathf.Abs(Vector3.Distance(this.targetSkyPosition, transform.position)) <= 0.1f) {
                    this.targetSky = false;
                    if (importantGrid != null) {
                        // On reaching the sky point, the rocket snaps to the target column's x so
                        // the second leg is a straight drop.
                        Vector3 pos = transform.position;
                        pos.x = this.importantGrid.transform.position.x;
                        transform.position = pos;
                    }
                }
            }
            else {
                // The isArrive flag keeps the landing branch from running again on later frames.
                if (importantGrid != null && this.isExploded && !this.isArrive) {
                    transform.position = Vector3.MoveTowards(transform.position, importantGrid.transform.position, _specialSetting.flyingRocketSpeed * Time.deltaTime);
                    Quaternion rot = Quaternion.LookRotation(Vector3.forward, importantGrid.transform.position - transform.position);
                    transform.rotation = rot;
                    if (Mathf.Abs(Vector3.Distance(importantGrid.transform.position, transform.position)) <= 0.1f && !this.isArrive) {
                        this.isArrive = true;
                        matchPoolAudioSystem.PlayArrowArriveAudio();
                        // A plain rocket just clears the cell, frees it in targetedGrids and plays
                        // its particle; the return skips the null-target check below.
                        if (reservedExplosiveData == null && sentExplosions.Count == 0) {
                            DespawnGrid(importantGrid, true);
                            if (importantGrid != null && targetedGrids.Contains(importantGrid)) {
                                targetedGrids.Remove(importantGrid);
                            }
                            if (explosionParticle != null) {
                                _dynamicPoolManager.SpawnObject(explosionParticle, transform.position);
                            }
                            DespawnIndicator();
                            FinishExploding();
                            return;
                        }
                        else {
                            DespawnIndicator();
                            StartCoroutine(ChangeToBombThenExplode());
                        }
                    }
                }
                // Reached when the rocket has no target cell, ending the explosion from the drop
                // leg.
                if (importantGrid == null) {
                    FinishExploding();
                }
            }
        }
    }

    /// <summary>
    /// Resets per-use state so a pooled rocket can fly again; the shared targetedGrids list is not
    /// touched here.
    /// </summary>
    public void InitRocket() {
        this.sentExplosions.Clear();
        this.targetSky = true;
        this.explodeSwapPair = true;
        this.isArrive = false;
        this.isExploded = false;
        this.reservedExplosiveData = null;
        this.importantGrid = null;
        this.sb = null;
        this.targetIndicatorPoolObject = null;
    }

    /// <summary>
    /// Picks a cell not already in targetedGrids, claims it, passes its tile to the paired smart
    /// bomb if there is one, shows the target indicator and computes the sky waypoint. isExploded
    /// is set whether or not a cell was found, and that flag is what starts the flight in Update.
    /// </summary>
    void BeginExplode() {
        if(this.reservedExplosiveData == null)
			this.importantGrid = _boardPool.GetImportantGrid(false, targetedGrids);
		else {
            this.importantGrid = _boardPool.GetImportantGrid(false, targetedGrids);
		}
        if (this.importantGrid == null) {
            FinishExploding();
        }
        else {
            targetedGrids.Add(this.importantGrid);
            if (sb != null) {
                sb.SetChosenTile(this.importantGrid.tile);
            }
            targetIndicatorPoolObject = _dynamicPoolManager.SpawnObject(targetIndicatorParticle, importantGrid.transform.position).GetComponent<DynamicPoolObject>();
            EvaluateInitFlyingPosition();
        }

        this.isExploded = true;
    }

    /// <summary>
    /// Keeps the rocket's horizontal viewport position and sets viewport y to 1.2, above the top
    /// edge at 1.0. It then converts back to world space with z forced to 0.
    /// </summary>
    public void EvaluateInitFlyingPosition() {
        if (mainCamera == null) {
            mainCamera = Camera.main;
        }
        Vector3 position = mainCamera.WorldToViewportPoint(transform.position);
        position.y = 1.2f;
        this.targetSkyPosition = mainCamera.ViewportToWorldPoint(position);
        targetSkyPosition.z = 0f;
    }

    void DespawnIndicator() {
        if (targetIndicatorPoolObject != null) {
            _dynamicPoolManager.DespawnObject(targetIndicatorPoolObject);
        }
    }

    /// <summary>
    /// Sets off every queued radius at the target cell, using the reserved explosive as data. For
    /// an AREA partner the target tile is despawned first. For a STRIPE partner, the target cell is
    /// added as an exception to every queued radius after the first, so those radii do not clear it
    /// again; the cast throws if such an entry is not a StripeBombRadius.
    /// </summary>
    IEnumerator ChangeToBombThenExplode() {
        _gameController.ChangeGameState(GameState.ON_EXPLODE);
        int expRadiusCount = this.sentExplosions.Count;
        if (this.importantGrid.HasTile()) {
            if (this.reservedExplosiveData.ExplosiveData.explosiveType == ExplosiveType.AREA) {
                this.importantGrid.tile.Despawn();
            }
            else if(this.reservedExplosiveData.ExplosiveData.explosiveType == ExplosiveType.STRIPE) {
                for (int a = 1; a < expRadiusCount; a++) {
                    ((StripeBombRadius)this.sentExplosions[a]).AddExceptionGrid(this.importantGrid);
                }
            }
        }
        for (int a = 0; a < expRadiusCount; a++) {
            this.sentExplosions[a].Explode(this.reservedExplosiveData, this.importantGrid, null, false);
        }
        if (importantGrid != null && targetedGrids.Contains(importantGrid)) {
            targetedGrids.Remove(importantGrid);
        }
        FinishExploding();
        yield return null;
    }

    protected override IEnumerator Exploding(ExplosiveTile explosionData, GridTile grid, bool useDelay = false) {
        _gameController.ChangeGameState(GameState.ON_EXPLODE);
        BeginExplode();
        yield return null;
    }
    /// <summary>
    /// Only an explosive swap partner is reserved. Its smart bomb is fetched so the chosen target
    /// can be passed to it, and the partner disappears unless explodeSwapPair was cleared after
    /// InitRocket.
    /// </summary>
    protected override IEnumerator ExplodingSwap(ExplosiveTile explosionData, GridTile grid, Tile swapPair, bool useDelay = false) {
        _gameController.ChangeGameState(GameState.ON_EXPLODE);
        if (swapPair is ExplosiveTile) {
            ExplosiveTile expTile = (ExplosiveTile)swapPair;
            this.reservedExplosiveData = expTile;
            this.sb = this._smartBombController.GetSmartBomb(expTile);
            if (this.explodeSwapPair) {
                swapPair.Disappear(false);
            }
        }

        BeginExplode();
        yield return null;
    }

    public void SendExplosionRadius(ExplosionRadius expRadius) {
        if (expRadiuses != null) {
            this.sentExplosions.Add(expRadius);
        }
    }

    /// <summary>
    /// Queues several radii at once; a null list is ignored.
    /// </summary>
    public void SendExplosionRadius(List<ExplosionRadius> expRadiuses) {
        if (expRadiuses != null) {
            this.sentExplosions.AddRange(expRadiuses);
        }
    }
}
