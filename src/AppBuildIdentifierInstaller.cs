using UnityEngine;
using Zenject;

/// <summary>
/// Lets the build identifier asset be injected as a single shared instance.
/// </summary>
[CreateAssetMenu(fileName = "AppBuildIdentifierInstaller", menuName = "Installers/AppBuildIdentifierInstaller")]
public class AppBuildIdentifierInstaller : ScriptableObjectInstaller<AppBuildIdentifierInstaller>
{
    public AppBuildIdentifier appBuildIdentifier;

    public override void InstallBindings()
    {
        Container.BindInstance(appBuildIdentifier).AsSingle();
    }
}
