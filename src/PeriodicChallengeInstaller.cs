/*
 * During scene installation, finds the player's current level in the active periodic challenge and
 * loads that level's goal model. It binds the model and the menu initiator component found in the
 * scene hierarchy.
 */
using Fentaza.Dreamscapes;
using UnityEngine;
using Zenject;

public class PeriodicChallengeInstaller : MonoInstaller<PeriodicChallengeInstaller>
{
   [Inject] private PlayerPeriodicChallengeDataMutator playerPeriodicChallengeDataMutator;
   
   [Inject] private PeriodicChallengeSystem               periodicChallengeSystem;
   [Inject] private LevelDataLoader                       levelDataLoader;
   [Inject] private LevelGoalModelLoader                  levelGoalModelLoader;
   
   public override void InstallBindings()
   {
      var playerChallengeData           = playerPeriodicChallengeDataMutator.GetPeriodicChallengeData(periodicChallengeSystem.CurrentChallengeID);
      // Stored levels are 1-based while rewards are 0-based, so level 3 maps to index 2.
      var index                         = (int)playerChallengeData.level.Value - 1;

      // Levels past the end are clamped to the last entry. With MaxLevel 5, level 7 gives index 6,
      // which becomes 4.
      if (index >= periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.MaxLevel)
      {
         index = periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.MaxLevel - 1;
      }
      LevelGoalModel level =
         levelGoalModelLoader.GetLevelFromLevelID(periodicChallengeSystem.CurrentPeriodicChallengeData.periodicChallengeData.levelRewardData[index].levelID);
      Container.BindInstance<LevelGoalModel>(level);
      // The initiator is an existing component found in the scene hierarchy, not a new instance.
      Container.BindInterfacesAndSelfTo<PeriodicChallengeMenuIniator>().FromComponentInHierarchy().AsSingle();

   }
}
