/*
 * Binds EnvironmentAudioListener as one instance under its interfaces and its own type, then
 * instantiates the two assigned audio prefabs through the container so their components receive
 * injection.
 */
using UnityEngine;
using Zenject;

public class EnvironmentAudioInstaller : MonoInstaller<EnvironmentAudioInstaller>
{
    public GameObject audioFootStepMapPrefab;
    public GameObject audioEnvironmentObjectPrefab;
    
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<EnvironmentAudioListener>().AsSingle();

        Container.InstantiatePrefab(audioFootStepMapPrefab);
        Container.InstantiatePrefab(audioEnvironmentObjectPrefab);
    }
}
