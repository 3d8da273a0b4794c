/*
 * Groups the dependencies a tile needs into one injected object, bound as a single shared instance
 * by the installer alongside the grid container.
 */
using UnityEngine;
using Zenject;

public class TileInjectContainer
{
    [Inject]
    public MatchThreeSetting _matchThreeSetting;
    [Inject]
    public MatchThreeAssets _asset;

    /// <summary>
    /// The Id picks the GoalObjectSignal bound under that identifier.
    /// </summary>
    [Inject(Id = "GoalObjectDespawned")]
    public GoalObjectSignal _tileDespawnedSignal;

    [Inject]
    public GoalObjectPool _goalObjectPool;

    [Inject]
    public MatchThreeBoard grids;

    [Inject]
    public BoardPool _boardPool;

    [Inject]
    public TileSpawnerSystem _tileSpawnerSystem;

    [Inject]
    public Fentaza.Dreamscapes.MatchThreeSignal.TileDespawnedSignal tileDespawnedSignal;

    [Inject]
    public Fentaza.Dreamscapes.MatchThreeSignal.TileGatherSignal tileGatherSignal;
}
