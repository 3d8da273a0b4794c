using UnityEngine;
using Zenject;

/// <summary>
/// Lets the build identifier asset be injected as a single shared instance, beside the app
/// environment (production until the tester path picks another).
/// </summary>
[CreateAssetMenu(fileName = "AppBuildIdentifierInstaller", menuName = "Installers/AppBuildIdentifierInstaller")]
public class AppBuildIdentifierInstaller : ScriptableObjectInstaller<AppBuildIdentifierInstaller>
{
    public AppBuildIdentifier appBuildIdentifier;

    public override void InstallBindings()
    {
        Container.BindInstance(appBuildIdentifier).AsSingle();
        Container.Bind<AppEnvironmentData>().AsSingle();
    }
}
