/*
 * Binds the splash book-keeping data as one shared instance, also under each interface it
 * implements.
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;
public class SplashInstaller : MonoInstaller<SplashInstaller>
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<BookKeepingSplashData>().AsSingle();
    }
}
