/*
 * A serializable reward entry that ties a level id to its rewards and a checkpoint level, which
 * defaults to 1.
 */
using Fentaza.Dreamscapes;

[System.Serializable]
public class LevelRewardData
{
   public string levelID;
   public GenericReward[] rewards;
   public int checkpointLevel = 1;

   public LevelRewardData()
   {
      
   }
   public LevelRewardData(string levelRewardId, GenericReward[] rewards)
   {
      this.levelID = levelRewardId;
      this.rewards = rewards;
   }

   /// <summary>
   /// The entry has a reward only when the array is non-null and non-empty.
   /// </summary>
   public bool HasReward => rewards != null && rewards.Length > 0;
}
