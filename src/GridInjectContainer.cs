/*
 * Bundles the grid's injected dependencies into one object, and the installer binds both this and
 * the tile container as single shared instances per container.
 */
using UnityEngine;
using Zenject;

public class GridInjectContainer
{
    [Inject]
    public BoardPool _boardPool;
    [Inject]
    public MatchThreeBoard grids;
    [Inject]
    public MatchThreeSetting _matchThreeSetting;
    [Inject]
    public MatchThreeAssets _matchThreeAsset;


    /// <summary>
    /// The Id selects the GridSignal binding registered under that identifier.
    /// </summary>
    [Inject(Id = "GridDespawned")]
    public GridSignal _gridDespawnedSignal;

    [Inject]
    public GameStateBeforeSignal _gameStateBeforeSignal;

    [Inject]
    public GameStateSignal _gameStateAfterSignal;
}

public class InjectContainerInstaller : Installer<InjectContainerInstaller>
{
    public override void InstallBindings()
    {
        Container.Bind<GridInjectContainer>().AsSingle();
        Container.Bind<TileInjectContainer>().AsSingle();
    }
}
