using UnityEngine;
using Zenject;

/// <summary>The game's Installer&lt;&gt;s that no installer of the game installs, joined to the ProjectContext.</summary>
public class GlobalSystemsInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        // The coroutine host the game injects and binds nowhere: one object that lives with the context.
        var processor = new GameObject("AsyncProcessor");
        processor.transform.SetParent(transform, false);
        Container.BindInstance(processor.AddComponent<AsyncProcessor>());
        // The level store and loaders that scenes 04 and 06 inject and the game binds nowhere.
        Container.Bind<LevelConfigManager>().AsSingle();
        Container.Bind<LevelDataLoader>().AsSingle();
        Container.Bind<LevelGoalModelLoader>().AsSingle();
        // The level download of the periodic challenge banner, bound nowhere by the game, and the patch signals it
        // reports on (scene 02's PatchSystemInstaller declares its own for the config patch).
        Container.Bind<RemoteAssetsConfig>().AsSingle();
        Container.Bind<LocalConfigManager>().AsSingle();
        Container.Bind<PatchLevelDataManifestSystem>().AsSingle();
        Container.DeclareSignal<InitialLoadSignal.PatchSystemSignal.ConfigStream_Progress_Signal>();
        Container.DeclareSignal<InitialLoadSignal.PatchSystemSignal.ConfigStream_Error_Signal>();

        DailyRewardSystemInstaller.Install(Container);
        DailyDealSystemInstaller.Install(Container);
        SocialSystemInstaller.Install(Container);
        GlobalWinLevelRewardInstaller.Install(Container);
        GlobalWinStreakInstaller.Install(Container);
        PeriodicChallengeGlobalInstaller.Install(Container);
        CloudDataMigrationInstaller.Install(Container);
    }
}
