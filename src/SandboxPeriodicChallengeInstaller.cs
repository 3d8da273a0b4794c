/*
 * Zenject MonoInstaller whose InstallBindings adds no bindings.
 */
using Zenject;

public class SandboxPeriodicChallengeInstaller : MonoInstaller< SandboxPeriodicChallengeInstaller>
{
    public override void InstallBindings()
    {
    }
}
