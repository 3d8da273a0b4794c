/*
 * Editor-created asset that binds one inspector-assigned GoalObjectMapData so it can be injected.
 */
using Zenject;
using UnityEngine;

[CreateAssetMenu(fileName = "MatchThreeGoalAssetInstaller", menuName = "Installers/MatchThreeGoalAssetInstaller")]
public class MatchThreeGoalAssetInstaller : ScriptableObjectInstaller<MatchThreeGoalAssetInstaller> 
{
    public GoalObjectMapData goalObjectMapData;

    public override void InstallBindings()
    {
        Container.BindInstance(goalObjectMapData).AsSingle();
    }
}
