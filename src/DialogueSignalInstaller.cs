/*
 * Zenject installer that declares the four dialogue signals in the container when bindings are
 * installed, so they can be injected and fired.
 */
using Fentaza.Dreamscapes;
using Zenject;

public class DialogueSignalInstaller : MonoInstaller<DialogueSignalInstaller>
{
    public override void InstallBindings()
    {
        InstallSignals();
    }

    private void InstallSignals()
    {
        Container.DeclareSignal<DialogueFinishedSignal>();
        Container.DeclareSignal<CloseDialogueSignal>();
        Container.DeclareSignal<FinishDialogueSignal>();
        Container.DeclareSignal<ChangeDialogueTextSignal>();
    }
}
