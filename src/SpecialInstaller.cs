/*
 * Binds the inspector-edited MatchThreeSpecialSetting and one shared GameplayTutorialManager,
 * whose interfaces are also bound, into the container that uses this asset.
 */
using AdvancedInspector;
using Zenject;
using UnityEngine;
using UniRx;
using Fentaza.Dreamscapes;

[CreateAssetMenu(fileName = "SpecialInstaller", menuName = "Installers/SpecialInstaller")]
public class SpecialInstaller : ScriptableObjectInstaller<SpecialInstaller>
{
    public MatchThreeSpecialSetting specialSetting;

    public override void InstallBindings()
    {
        Container.BindInstance(specialSetting);
        Container.BindInterfacesAndSelfTo<GameplayTutorialManager>().AsSingle();
    }
}
