/*
 * Binds the id store and migration service as singletons with their interfaces, so Zenject calls
 * Initialize and Dispose.
 */
using Zenject;

public class CloudDataMigrationInstaller : Installer<CloudDataMigrationInstaller>
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<BookKeepingCloudDataMigration>().AsSingle();
        Container.BindInterfacesAndSelfTo<CloudDataMigrationService>().AsSingle();
    }
}
