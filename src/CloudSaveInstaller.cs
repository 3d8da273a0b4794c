using Fentaza.Dreamscapes;
using Zenject;

public class CloudSaveInstaller : Installer<CloudSaveInstaller>
{
    public override void InstallBindings()
    {
        Container.Bind<ICloudSaveService>().To<CloudSaveService>().AsSingle();
        Container.Bind<PlayerDataResolver>().AsSingle();
    }
}
