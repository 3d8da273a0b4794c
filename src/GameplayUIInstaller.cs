/*
 * Binds one shared GameplayUIStateManager together with its interfaces, plus the IAP window
 * object, which injectees must request by the id "IAP Window".
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;

public class GameplayUIInstaller : MonoInstaller<GameplayUIInstaller>
{
    public GameObject iapWindow;

    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<GameplayUIStateManager>().AsSingle();
        Container.BindInstance(iapWindow).WithId("IAP Window").AsSingle();
    }
}
