using Zenject;
using Fentaza.Dreamscapes;

/// <summary>
/// Scene installer for the systems a match-three level runs beside the board: the level's data
/// and goals, the tile views and sounds, and the steps after the start and after a win. The
/// board, input and gameplay systems are MatchThreeInstaller's.
/// </summary>
public class MatchThreeSystemsInstaller : MonoInstaller<MatchThreeSystemsInstaller>
{
    public MatchThreeSpecialAsset matchThreeSpecialAsset;
    public MatchThreeAudioData matchThreeAudioData;
    public MatchThreeSpecialUISetting matchThreeSpecialUISetting;

    public override void InstallBindings()
    {
        Container.BindInstance(matchThreeSpecialAsset).AsSingle();
        Container.BindInstance(matchThreeAudioData).AsSingle();
        Container.BindInstance(matchThreeSpecialUISetting).AsSingle();

        Container.BindInterfacesAndSelfTo<MatchThreeDataInitiator>().AsSingle();
        Container.BindInterfacesAndSelfTo<MatchThreeGoalController>().AsSingle();

        Container.BindInterfacesAndSelfTo<MatchThreeTilePickHandler>().AsSingle();
        Container.BindInterfacesAndSelfTo<MatchThreeComboViewController>().AsSingle();
        Container.BindInterfacesAndSelfTo<MatchThreeTileMatchViewController>().AsSingle();
        Container.BindInterfacesAndSelfTo<TileAudioEffectOnSpawnPlayer>().AsSingle();

        // Post-start steps run in the order they are bound, before the player's first move.
        Container.BindInterfacesAndSelfTo<MatchThreePostStartManager>().AsSingle();
        Container.BindInterfacesAndSelfTo<BoosterViewSystem>().AsSingle();
        Container.BindInterfacesAndSelfTo<LoadoutBonusRewardSystem>().AsSingle();
        Container.BindInterfacesAndSelfTo<MatchThreeWinStreakRewardSystem>().AsSingle();

        Container.BindInterfacesAndSelfTo<MatchThreePostWinManager>().AsSingle();
        Container.BindInterfacesAndSelfTo<MatchThreeWinLevelRewardSystem>().AsSingle();
        Container.BindInterfacesAndSelfTo<SkipSugarRushSystem>().AsSingle();

        MatchThreeSpecialEntityInstaller.Install(Container);

        Container.Install<WinLevelUIInstaller>();
    }
}
