/*
 * Installs the patch system bindings plus a Test class that Zenject initializes at startup to log
 * the resolved PatchSystem.
 */
using Zenject;
namespace Sandbox.ConfigPatching
{
    public class SandboxConfigPatchingInstaller : MonoInstaller<SandboxConfigPatchingInstaller>
    {
        public override void InstallBindings()
        {
            PatchSystemInstaller.Install(Container);
            // BindInterfacesTo registers Test as IInitializable, which is how its Initialize gets
            // called.
            Container.BindInterfacesTo<Test>().AsSingle();
        }
    }

    public class Test : IInitializable
    {
        [Inject] PatchSystem patchSystem;
       
        public void Initialize()
        {
            UnityEngine.Debug.Log("Test");
            UnityEngine.Debug.Log(patchSystem);
        }
    }
}
