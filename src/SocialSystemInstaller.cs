/*
 * Binds the social bookkeeping data and SocialService as single shared instances, resolvable by
 * class and by interface.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class SocialSystemInstaller : Installer<SocialSystemInstaller>
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<BookKeepingSocialData>().AsSingle();
        Container.BindInterfacesAndSelfTo<SocialService>().AsSingle();

    }
}
