/*
 * Editor-created asset that binds its two inspector-assigned objects, the match-three assets and
 * the bomb-combo data collection, so other classes can inject them.
 */
using Zenject;
using UnityEngine;

[CreateAssetMenu(fileName = "MatchThreeAssetsInstaller", menuName = "Installers/MatchThreeAssetsInstaller")]
public class MatchThreeAssetsInstaller : ScriptableObjectInstaller<MatchThreeAssetsInstaller> {

    public MatchThreeAssets matchThreeAssets;
    public MatchThreeBombComboDataCollection bombComboDataCollection;

    public override void InstallBindings()
    {
        Container.BindInstance(matchThreeAssets).AsSingle();
        Container.BindInstance(bombComboDataCollection).AsSingle();
    }   
}
