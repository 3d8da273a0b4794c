/*
 * Editor-created asset that binds its inspector-assigned UISettings object into the container so
 * any class can inject it.
 */
using Zenject;
using UnityEngine;
using AdvancedInspector;
using Fentaza.Dreamscapes.UI;
using Fentaza.Dreamscapes;

[CreateAssetMenu(fileName = "UISettingsInstaller", menuName = "Installers/UISettingsInstaller")]
public class UISettingsInstaller : ScriptableObjectInstaller<UISettingsInstaller>
{
    public UISettings uiSettings;

    public override void InstallBindings()
    {
        Container.BindInstance(uiSettings);
    }
}
