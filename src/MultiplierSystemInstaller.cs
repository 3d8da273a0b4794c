/*
 * Binds one shared MultiplierSystem for every consumer in this container.
 */
using Zenject;

public class MultiplierSystemInstaller : Installer<MultiplierSystemInstaller>
{
    public override void InstallBindings()
    {
        Container.Bind<MultiplierSystem>().AsSingle();
    }
}
