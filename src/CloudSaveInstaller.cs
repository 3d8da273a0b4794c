using Fentaza.Dreamscapes;
using Zenject;

public class CloudSaveInstaller : Installer<CloudSaveInstaller>
{
    public override void InstallBindings()
    {
        Container.Bind<ICloudSaveService>().To<CloudSaveService>().AsSingle();
        // The key-value store under it, which the social and login windows also use.
        Container.BindInterfacesAndSelfTo<Fentaza.CloudSave.Cotc.CotcCloudSave>().AsSingle();
        Container.Bind<PlayerDataResolver>().AsSingle();
    }
}
