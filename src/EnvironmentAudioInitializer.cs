/*
 * At startup, instantiates two audio prefabs from Resources through the container so they receive
 * injection; debug builds also log a warning.
 */
using UnityEngine;
using Zenject;

public class EnvironmentAudioInitializer : IInitializable {
    [Inject]
    private DiContainer _container;

    public void Initialize() {
        if (Debug.isDebugBuild)
            Debug.LogWarning("Initialize EnvironmentAudioListener");

        _container.InstantiatePrefabResource("Audio Environment FootStep Map");
        _container.InstantiatePrefabResource("Environment Audio Objects");
    }
}
