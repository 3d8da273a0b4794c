using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
[DataContract]
public class IAPScheduleLevelData : IAPScheduleData
{
    /// <summary>
    /// The object is only active if the level is the same as current level
    /// </summary>
    [DataMember]
    public int[] level;

    [DataMember]
    public string imageName;

    [DataMember]
    public int widgetID;

    /// <summary>
    /// Loaded from Resources under "IAP Schedule Banner" on every access; a missing file gives
    /// null.
    /// </summary>
    public override Sprite Sprite => Resources.Load<Sprite>("IAP Schedule Banner/" + imageName);

    /// <summary>
    /// Method where it returns the level that the data should compare with
    /// </summary>
    public int GetLevelEqual(int currentLevel, GameState lastGameState)
    {
        // Returns currentLevel when it is listed, otherwise -1.
        int len = level.Length;
        for (int i = 0; i < len; i++)
        {
            bool isEqual = level[i] == currentLevel;

            if (isEqual)
            {
                return level[i];
            }
        }

        return -1;
    }

    /// <summary>
    /// Method where it returns the condition of the data as true or false
    /// </summary>
    public bool IsLevelEqual(int currentLevel, GameState lastGameState)
    {
        // An empty level array matches no level.
        var levelList = level.ToList();
        return levelList.Contains(currentLevel);
    }

    /// <summary>
    /// True when any listed level is at or below currentLevel: levels {3, 8} with a current level
    /// of 5 give true.
    /// </summary>
    public bool ContainLevelLessThanCurrentLevel(int currentLevel)
    {
        int len = level.Length;
        for (int i = 0; i < len; i++)
        {
            if (level[i] <= currentLevel)
            {
                return true;
            }
        }

        return false;
    }
}
