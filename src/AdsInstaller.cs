/*
 * Registers the ad service and both ad systems as single shared instances bound to their
 * interfaces and own types, plus the IronSource settings assigned on this installer.
 */
using UnityEngine;
using Zenject;

public class AdsInstaller : MonoInstaller<AdsInstaller> {

    public AdsServiceSettings.IronSource ironSourceSettings;

    public override void InstallBindings() {
        Container.BindInterfacesAndSelfTo<Fentaza.Dreamscapes.AdsService>().AsSingle();
        Container.BindInterfacesAndSelfTo<AdsGameplaySystem>().AsSingle();
        Container.BindInterfacesAndSelfTo<AdsMainMenuSystem>().AsSingle();

        Container.BindInstance(ironSourceSettings).AsSingle();
    }
}
