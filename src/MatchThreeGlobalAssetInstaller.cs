/*
 * Editor-created asset that binds the goal sprite map and the win-streak asset settings. The field
 * named goalObjectMapData holds a GoalSpriteMapData, not a GoalObjectMapData.
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;

[CreateAssetMenu(fileName = "MatchThreeGlobalAssetInstaller", menuName = "Installers/MatchThreeGlobalAssetInstaller")]
public class MatchThreeGlobalAssetInstaller : ScriptableObjectInstaller<MatchThreeGlobalAssetInstaller>
{
    public GoalSpriteMapData goalObjectMapData;
    public WinStreakAssetSetting winStreakAssetSetting;

    public override void InstallBindings()
    {
        Container.BindInstance(goalObjectMapData).AsSingle();
        Container.BindInstance(winStreakAssetSetting).AsSingle();
    }
}
