using System.Collections.Generic;
using Zenject;
using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.MatchThreeSignal;

/// <summary>
/// A bomb tile: a coloured tile that, when despawned, sets off its ExplosiveData's radius instead
/// of just vanishing. Swapped with another bomb it hands that bomb to its radius as a combo.
/// </summary>
public class ExplosiveTile : ColoredBaseTile
{
    [Inject(Id = "DynamicPoolExplosion")] protected DynamicPoolManager _dynamicPoolManager;
    [Inject] private BombSpawnedSignal bombSpawnedSignal;
    [Inject] private BombDespawnedSignal bombDespawnedSignal;
    [Inject] private BonusCoinSpawnedSignal bonusCoinSpawnedSignal;
    [Inject] private BookKeepingMatchThreeData bookKeepingMatchThreeData;

    /// <summary>
    /// The bomb's own flag: Tile.isExploded guards the despawn, this one the blast, so a despawned
    /// bomb still goes off once.
    /// </summary>
    [UnityEngine.HideInInspector] public new bool isExploded;

    public AnalyticsConst.BombSource analytics_bombSource = AnalyticsConst.BombSource.BOARD_INITIAL;

    public AnalyticsConst.BombType analytics_bombType
    {
        get
        {
            switch (ExplosiveData.explosiveType)
            {
                case ExplosiveType.AREA: return AnalyticsConst.BombType.MUSICIAN;
                case ExplosiveType.FLYING: return AnalyticsConst.BombType.ARCHER;
                case ExplosiveType.RAINBOW: return AnalyticsConst.BombType.CLOWN;
                default: return AnalyticsConst.BombType.WIZARD;
            }
        }
    }

    public ExplosiveData ExplosiveData
    {
        get { return entityBehaviourData != null ? (ExplosiveData)entityBehaviourData.entityData : null; }
    }

    public ExplosiveTileEntityData ExplosiveEntityData
    {
        get { return entityBehaviourData != null ? (ExplosiveTileEntityData)entityBehaviourData : null; }
    }

    public override bool IsExplosive
    {
        get { return true; }
    }

    public override Tile Init(TileData td)
    {
        InitBool();
        SetTileEntityData(new ExplosiveTileEntityData(td));
        SpawnExplosiveIdleEffect();
        isExploded = false;
        return this;
    }

    /// <summary>
    /// A new bomb idles; the match-idle pose is for bombs about to go off.
    /// </summary>
    public void SpawnExplosiveIdleEffect()
    {
        SetMatchIdleAnimation(false);
    }

    public void SetMatchIdleAnimation(bool enabled)
    {
        if (tileFrameAnimator != null)
        {
            tileFrameAnimator.SetMatchIdleAnimation(enabled);
        }
    }

    public void FireBombSpawnedEvent()
    {
        bombSpawnedSignal.Fire(analytics_bombType, analytics_bombSource);
    }

    /// <summary>
    /// A bomb made from the player's own move or from a cascade.
    /// </summary>
    public void EvaluateBombSource(SmartBomb smartBomb)
    {
        analytics_bombSource = smartBomb.fromSwap ? AnalyticsConst.BombSource.MATCH_PIECE : AnalyticsConst.BombSource.MATCH_CASCADE;
    }

    /// <summary>
    /// A bomb a rainbow turned a tile into.
    /// </summary>
    public void SetToClownCreatedExplosive()
    {
        switch (ExplosiveData.explosiveType)
        {
            case ExplosiveType.AREA: analytics_bombSource = AnalyticsConst.BombSource.CLOWN_MUSICIAN; break;
            case ExplosiveType.FLYING: analytics_bombSource = AnalyticsConst.BombSource.CLOWN_ARCHER; break;
            case ExplosiveType.RAINBOW: analytics_bombSource = AnalyticsConst.BombSource.CLOWN_CLOWN; break;
            default: analytics_bombSource = AnalyticsConst.BombSource.CLOWN_WIZARD; break;
        }
    }

    /// <summary>
    /// Sets off the radius at targetGrid (this tile's cell when none). A rocket carries an explosive
    /// swap partner's own blast to its target. In the sugar rush (the level won) each blast drops a
    /// bonus coin, which flies to the coins collected.
    /// </summary>
    public override void Explode(TileEntityData despawner, Tile swapPair = null, GridTile targetGrid = null)
    {
        if (!isExploded)
        {
            isExploded = true;
            if (targetGrid == null)
            {
                targetGrid = grid;
            }
            ExplosiveTile partner = swapPair as ExplosiveTile;
            if (partner == null)
            {
                bombDespawnedSignal.Fire(analytics_bombType, analytics_bombSource);
            }
            if (bookKeepingMatchThreeData.Win)
            {
                bonusCoinSpawnedSignal.Fire(transform);
            }
            ExplosionRadius radius = SummonRadius();
            if (radius is FlyingBombRocket && partner != null)
            {
                ((FlyingBombRocket)radius).SendExplosionRadius(partner.GetBaseBombRadius());
            }
            radius.Explode(this, targetGrid, swapPair);
        }
    }

    /// <summary>
    /// The bomb's blast, not yet set off, for another radius to set off elsewhere.
    /// </summary>
    public virtual List<ExplosionRadius> GetBaseBombRadius()
    {
        return new List<ExplosionRadius> { SummonRadius() };
    }

    private ExplosionRadius SummonRadius()
    {
        ExplosionRadius radius = _dynamicPoolManager.SpawnObject(ExplosiveData.explosiveRadiusPrefab, transform.position).GetComponent<ExplosionRadius>();
        radius.ReInit();
        if (radius is FlyingBombRocket)
        {
            ((FlyingBombRocket)radius).InitRocket();
        }
        return radius;
    }
}
