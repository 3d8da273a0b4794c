/*
 * The hoppler parents itself to a layered cake, which is a tile producer, and records that cake in
 * a static reserved list. It listens to the cake's completed-despawn event. When that event leaves
 * the cake at zero hp, the cake becomes a hoppler tile, an entity despawned signal fires and the
 * hoppler destroys itself. OnEndTurn moves it to a random unreserved cake of the layered cake
 * type, tweening it there while isFlying is true.
 */
using System.Collections.Generic;
using Zenject;
using Random = UnityEngine.Random;
using UnityEngine;
using Fentaza.Dreamscapes;
using DG.Tweening;

/// <summary>
/// Rides a layered cake; at each end of turn HopplerController flies it to a free cake of the same
/// type.
/// </summary>
public class Hoppler : EntityBehaviour, IImportantGrid
{
    [Inject] private MatchThreeBoard _board;
    [Inject] private BoardPool _boardPool;
    [Inject] private EndTurnSignal _endTurnSignal;
    [Inject] private Fentaza.Dreamscapes.MatchThreeSignal.EntityDespawnedSignal _entityDespawnedSignal;

    /// <summary>
    /// Shared by every hopplers' instance; MoveToCake creates it lazily and Init only clears it.
    /// </summary>
    public static List<TileProducerEntityBehaviour> reservedCakes;
    private TileProducerEntityBehaviour _currentLayeredCake;

    public SpriteRenderer hopplerSpriteRenderer;
    public TileData hopplerTileData;
    public TileData layeredCakeTileData;
    public float flyDuration = 0.5f;

    public Tile currentLayeredCake { get { return _currentLayeredCake; } }
    public bool isFlying { get; private set; }

    public static void Init()
    {
        if (reservedCakes != null) reservedCakes.Clear();
    }

    private void OnDestroy()
    {
        _boardPool.RemoveSpecialTile(this);
        // Releases the cake's reservation and removes the listener, so the cake no longer calls
        // back into a destroyed hoppler.
        reservedCakes.Remove(_currentLayeredCake);
        if (_currentLayeredCake != null)
        {
            _currentLayeredCake.OnCompleteDespawnEvent.RemoveListener(RefreshStatus);
        }
    }

    public override void SetEntityData(Fentaza.Dreamscapes.EntityBehaviourData en)
    {
        base.SetEntityData(en);
        hopplerSpriteRenderer.sprite = ((SpritedAssetData) en.entityData).Sprite;
        MoveToCake(null);
    }

    /// <summary>
    /// Null takes the cake at the hoppler's own cell at once; another cake is flown to.
    /// </summary>
    public void MoveToCake(Tile newCake)
    {
        // Leaving the old cake first releases its reservation and listener, so each hoppler holds
        // at most one cake.
        if (_currentLayeredCake != null)
        {
            _currentLayeredCake.OnCompleteDespawnEvent.RemoveListener(RefreshStatus);
            reservedCakes.Remove(_currentLayeredCake);
        }

        if (newCake == null)
        {
            // The tile on the hoppler's own cell is cast to a producer, so that cell has to hold
            // one.
            _currentLayeredCake = (TileProducerEntityBehaviour) _board[entityBehaviourData.col][entityBehaviourData.row].tile;
        }
        else
        {
            _currentLayeredCake = (TileProducerEntityBehaviour) newCake;
        }

        // Reparenting keeps the world position, so the tween moves the hoppler from where it was
        // to the cake's centre.
        transform.SetParent(_currentLayeredCake.transform, true);
        if (newCake == null)
        {
            transform.localPosition = Vector3.zero;
        }
        else
        {
            isFlying = true;
            transform.DOLocalMove(Vector3.zero, flyDuration).OnComplete(() => isFlying = false);
        }

        if (reservedCakes == null)
        {
            reservedCakes = new List<TileProducerEntityBehaviour>();
        }

        reservedCakes.Add(_currentLayeredCake);
        _currentLayeredCake.OnCompleteDespawnEvent.AddListener(RefreshStatus);
    }

    private void RefreshStatus()
    {
        // A despawn step that leaves hp above zero keeps the hoppler on its cake.
        if (_currentLayeredCake.Hp == 0)
        {
            _currentLayeredCake.ChangeToTile(hopplerTileData);
            _entityDespawnedSignal.Fire(this);
            Destroy(gameObject);
        }
    }

    private void OnEndTurn()
    {
        var cakes = new List<TileProducerEntityBehaviour>();
        // Producers are grouped by tile data, and only the layered cake group is searched.
        var producers = TileProducerEntityBehaviour.allProducers[layeredCakeTileData];
        var q = producers.Count;
        //Random all available cake
        for (var i = 0; i < q; i++)
        {
            var cake = producers[i];
            // The hoppler's own cake is in the reserved list too, so it only ever moves to a
            // different cake; with no free cake it stays put.
            if (!reservedCakes.Contains(cake))
            {
                cakes.Add(cake);
            }
        }

        if (cakes.Count > 0)
        {
            var randomnCake = Random.Range(0, cakes.Count);
            MoveToCake(cakes[randomnCake]);
        }
    }


    public GridTile ImportantTargetGrid
    {
        get
        {
            if (TileProducerEntityBehaviour.allProducers[layeredCakeTileData].Count > 0)
            {
                // Picks any layered cake, reserved or not, at random each time the property is
                // read.
                return TileProducerEntityBehaviour.allProducers[layeredCakeTileData][Random.Range(0, TileProducerEntityBehaviour.allProducers[layeredCakeTileData].Count)].grid;
            }

            return null;
        }
    }


    public bool IsInGoal(List<GoalProgress> progress)
    {
        var q = progress.Count;
        for (var i = 0; i < q; i++)
        {
            // Matches on the hoppler tile data, which is also the data its cake turns into.
            if (progress[i].goal.dataTarget.Equals(hopplerTileData))
            {
                return true;
            }
        }

        return false;
    }
}
