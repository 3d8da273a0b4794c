/*
 * Logs a configured gameplay value through an injected config getter; its installer adds the
 * multiplier system's bindings to the scene container.
 */
using UnityEngine;
using Zenject;

public class TestMultiplier : MonoBehaviour
{
    [Inject]
    GameConfigGetter gameConfigGetter;
    public void ShowNormalDustMultiplier()
    {
        Debug.Log("Normal Dust : " + gameConfigGetter.GameConfig_Gameplay_GetStarPerNormalLevel().Value);
    }
}

public class TestMultiplierSystemInstaller : MonoInstaller<TestMultiplierSystemInstaller>
{
    public override void InstallBindings()
    {
        Installer<MultiplierSystemInstaller>.Install(Container);
    }
}
