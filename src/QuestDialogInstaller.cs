/*
 * Binds one shared QuestSystem and one shared DialogueSystem, with all their interfaces, into this
 * MonoInstaller's container.
 */
using Dreamscapes.Quest;
using Zenject;
using Dreamscapes.Dialogue;

public class QuestDialogInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<QuestSystem>().AsSingle();
        Container.BindInterfacesAndSelfTo<DialogueSystem>().AsSingle();
    }
}
