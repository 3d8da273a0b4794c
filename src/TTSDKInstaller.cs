/*
 * Zenject installer that binds a prefab under the id "TT-SDK". It also binds StartTTSDK as an
 * IInitializable single, so Zenject calls Initialize at startup, which instantiates that prefab
 * once.
 */
using System;
using UnityEngine;
using Zenject;

public class TTSDKInstaller : MonoInstaller<TTSDKInstaller>
{
    public GameObject ttSdkPrefab;

    public override void InstallBindings()
    {
        Container.Bind<GameObject>().WithId("TT-SDK").FromInstance(ttSdkPrefab).AsSingle();
        Container.BindInterfacesTo<StartTTSDK>().AsSingle();
    }
}

public class StartTTSDK : IInitializable
{
    /// <summary>
    /// The id here must match the WithId string in InstallBindings, or this field cannot be
    /// injected.
    /// </summary>
    [Inject(Id = "TT-SDK")]
    private GameObject ttSdkPrefab;

    public void Initialize()
    {
        UnityEngine.Object.Instantiate(ttSdkPrefab);
    }
}
