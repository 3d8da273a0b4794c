using UnityEngine;
using Zenject;

public class AppStoreServicesInstaller : MonoInstaller<AppStoreServicesInstaller>
{
    public override void InstallBindings()
    {
        // AsSingle gives every resolve in this container and its children the same instance.
        Container
            .Bind<AppStoreServices>()
            .AsSingle();

        // The store purchase service the offer widgets hold.
        Container.Bind<IAPService>().AsSingle();
    }
}
