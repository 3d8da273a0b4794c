/*
 * Binds AssetLoader so that every injection from this container shares one instance.
 */
using Zenject;

namespace Fentaza.Dreamscapes
{
    public class AssetLoaderInstaller : Installer<AssetLoaderInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<AssetLoader>().AsSingle();
        }
    }
}
