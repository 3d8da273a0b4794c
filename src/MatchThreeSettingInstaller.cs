/*
 * Binds the current level's LevelData and the match-three settings fed with that data. It then
 * binds the GameRule that matches the level's rule type.
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;

[CreateAssetMenu(fileName = "MatchThreeSettingInstaller", menuName = "Installers/MatchThreeSettingInstaller")]
public class MatchThreeSettingInstaller : ScriptableObjectInstaller<MatchThreeSettingInstaller>
{
    /// <summary>
    /// Optional, so it stays null when no LevelData is bound in a parent container. The error below
    /// only logs, and installation continues.
    /// </summary>
    [Inject(Optional =true)]
    LevelData _levelData;

    public MatchThreeSetting matchThreeSetting;

    public override void InstallBindings()
    {
        if(_levelData == null)
            Debug.LogError("No Level Data Loaded");
        Container.BindInstance(_levelData);
        matchThreeSetting.SetLevelData(_levelData);
        Container.BindInstance(matchThreeSetting);

        BindRule();
    }

    void BindRule()
    {
        if(_levelData.Rule == RuleType.LIMITED_MOVE)
        {
            // AsSingle on the same concrete type shares one MoveLimitRule between its interface
            // bindings and the GameRule binding. Rule types other than the two checked here bind
            // no GameRule.
            Container.BindInterfacesTo<MoveLimitRule>().AsSingle();
            Container.Bind<GameRule>().To<MoveLimitRule>().AsSingle();
            return;
        }

        if(_levelData.Rule == RuleType.TIME)
        {
            Container.BindInterfacesTo<TimeAttackRule>().AsSingle();
            Container.Bind<GameRule>().To<TimeAttackRule>().AsSingle();
            return;
        }
    }
}
