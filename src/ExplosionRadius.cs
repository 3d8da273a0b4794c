using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;

/// <summary>
/// What a bomb sets off, taken from the explosion pool. This base is the area blast: every cell
/// within areaBombRange (grid distance) of the centre goes, ring by ring; two area bombs swapped
/// together reach doubleAreaBombRange. Subclasses are the stripe, rainbow, rocket and booster blasts.
/// Every live radius is listed in expRadiuses; when the last one finishes the board animates again.
/// </summary>
public class ExplosionRadius : MonoBehaviour
{
    public static List<ExplosionRadius> expRadiuses;

    [Inject] protected GameController _gameController;
    [Inject(Id = "DynamicPoolExplosion")] protected DynamicPoolManager _dynamicPoolManager;
    [Inject] protected MatchThreeSetting _matchThreeSetting;
    [Inject] protected BombComboExecutedSignal bombComboExecutedSignal;
    [Inject] protected ExplosionForceSignal explosionForceSignal;
    [Inject] private MatchThreeSpecialSetting _areaSetting;
    [Inject] private MatchThreeRunningSystem _matchThreeRunningSystem;
    [Inject] private MatchThreeBoard _matchThreeBoard;

    /// <summary>
    /// Effect prefab spawned from the explosion pool where the blast lands.
    /// </summary>
    public GameObject explosionParticle;
    /// <summary>
    /// Child effect shown while the blast runs.
    /// </summary>
    public GameObject radiusParticle;

    protected bool isExploded;
    [HideInInspector] public bool isAlive;
    /// <summary>
    /// The bomb's entity data, handed to what the blast despawns (a blocker reads its kind).
    /// </summary>
    [HideInInspector] public ExplosiveTileEntityData expData;

    public static void Init()
    {
        expRadiuses = new List<ExplosionRadius>();
    }

    protected virtual void Awake()
    {
        if (expRadiuses == null)
        {
            expRadiuses = new List<ExplosionRadius>();
        }
    }

    /// <summary>
    /// Clears what a previous use from the pool left.
    /// </summary>
    public virtual void ReInit()
    {
        isExploded = false;
        isAlive = false;
        expData = null;
        SetParticleOn(false);
    }

    public virtual void Explode(ExplosiveTile explosionData, GridTile grid, Tile swapPair)
    {
        Explode(explosionData, grid, swapPair, true);
    }

    public void Explode(GridTile grid, Tile swapPair, bool useDelay)
    {
        Explode(null, grid, swapPair, useDelay);
    }

    /// <summary>
    /// Starts the blast at grid, once per use; with a swap partner the combo version runs.
    /// </summary>
    public virtual void Explode(ExplosiveTile explosionData, GridTile grid, Tile swapPair, bool useDelay)
    {
        if (!isExploded)
        {
            isExploded = true;
            isAlive = true;
            if (!expRadiuses.Contains(this))
            {
                expRadiuses.Add(this);
            }
            expData = explosionData != null ? explosionData.ExplosiveEntityData : null;
            transform.position = grid.transform.position;
            StartCoroutine(swapPair != null ? ExplodingSwap(explosionData, grid, swapPair, useDelay) : Exploding(explosionData, grid, useDelay));
        }
    }

    protected virtual IEnumerator Exploding(ExplosiveTile explosionData, GridTile grid, bool useDelay = true)
    {
        return AreaBlast(grid, _areaSetting.areaBombRange, useDelay);
    }

    protected virtual IEnumerator ExplodingSwap(ExplosiveTile explosionData, GridTile grid, Tile swapPair, bool useDelay = true)
    {
        ExplosiveTile partner = swapPair as ExplosiveTile;
        if (partner != null && partner.ExplosiveData.explosiveType == ExplosiveType.AREA)
        {
            partner.isExploded = true;
            bombComboExecutedSignal.Fire(explosionData, partner, grid);
            partner.Disappear(true);
            return AreaBlast(grid, _areaSetting.doubleAreaBombRange, useDelay);
        }
        return Exploding(explosionData, grid, useDelay);
    }

    private IEnumerator AreaBlast(GridTile grid, int range, bool useDelay)
    {
        _gameController.ChangeGameState(GameState.ON_EXPLODE);
        if (useDelay)
        {
            yield return AddDelay(_areaSetting.areaInitialDelay);
        }
        SetParticleOn(true);
        if (explosionParticle != null)
        {
            _dynamicPoolManager.SpawnObject(explosionParticle, transform.position);
        }
        explosionForceSignal.Fire(new ExplosionForceData(range + 2, grid.column, grid.row));
        WaitForSeconds ringDelay = new WaitForSeconds(_matchThreeSetting.explodeDelay);
        for (int ring = 0; ring <= range; ring++)
        {
            _matchThreeBoard.ExecuteActionOnAllGrid(other =>
            {
                if (grid.GetGridDistance(other) == ring && !other.IsNone())
                {
                    DespawnGrid(other, true);
                }
            });
            yield return ringDelay;
        }
        FinishExploding();
    }

    /// <summary>
    /// Called when a blocker stops the blast.
    /// </summary>
    public virtual void BlockByBlocker()
    {
    }

    /// <summary>
    /// Hits a cell: its tile (the top decoration first), or the cell's own decoration when empty.
    /// </summary>
    protected void DespawnGrid(GridTile grid, bool selfOnly)
    {
        if (grid.HasTile())
        {
            grid.tile.Despawn(expData, selfOnly, false, true, NeighbourDirection.SELF);
        }
        else
        {
            grid.Despawn(true);
        }
    }

    protected WaitForSeconds AddDelay(float delay)
    {
        return new WaitForSeconds(delay);
    }

    protected void SetParticleOn(bool active)
    {
        if (radiusParticle != null)
        {
            radiusParticle.SetActive(active);
        }
    }

    /// <summary>
    /// Ends this blast and gives it back to the pool; after the last live blast the board animates
    /// again (or goes on finishing after a win).
    /// </summary>
    protected void FinishExploding()
    {
        isAlive = false;
        SetParticleOn(false);
        expRadiuses.Remove(this);
        if (expRadiuses.Count == 0)
        {
            _matchThreeRunningSystem.AnimateTime();
        }
        _dynamicPoolManager.DespawnObject(GetComponent<DynamicPoolObject>());
    }
}
