/*
 * A serializable periodic challenge that pairs its config with a list of level reward entries, one
 * entry per level.
 */
using System.Collections.Generic;

namespace Fentaza.Dreamscapes
{
   [System.Serializable]
   public class PeriodicChallengeData
   {
      public PeriodicChallengeConfigData configData;
      public List<LevelRewardData> levelRewardData;

      public PeriodicChallengeData()
      {
         configData = new PeriodicChallengeConfigData();
         this.levelRewardData = new List<LevelRewardData>();
      }
      
      /// <summary>
      /// The level count is the number of reward entries, so five entries give levels 1 to 5.
      /// </summary>
      public int MaxLevel => levelRewardData.Count;
      public bool HasReward => (levelRewardData != null && levelRewardData.Count > 0);
   }
}
