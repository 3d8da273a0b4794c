/*
 * Editor-created asset that puts one DialogueSettings object, edited in the inspector, into the
 * container so any class can inject it.
 */
using UnityEngine;
using Zenject;
using Dreamscapes.Dialogue.Settings;

[CreateAssetMenu(fileName = "DialogueSettingsInstaller", menuName = "Installers/DialogueSettingsInstaller")]
public class DialogueSettingsInstaller : ScriptableObjectInstaller<DialogueSettingsInstaller>
{
    public DialogueSettings dialogueSettings;

    public override void InstallBindings()
    {
        Container.BindInstance(dialogueSettings);
    }
}
