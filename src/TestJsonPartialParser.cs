/*
 * Inspector buttons that time two ways of reading the same level JSON asset and log the results.
 * TryPartialParse uses Json.NET to deserialize into LevelGoalModel only. TryFullParse goes through
 * LevelDataContainer.GetLevelData. Both log the elapsed time, the hard-level flag and each tile id
 * with its value.
 */
using AdvancedInspector;
using Dreamscapes;
using Newtonsoft.Json;
using UnityEngine;

public class TestJsonPartialParser : MonoBehaviour
{
    public TextAsset levelTextAsset;

    [Inspect]
    public void TryPartialParse()
    {
        // realtimeSinceStartup is used so the measured time is not affected by the game's time
        // scale.
        float time = Time.realtimeSinceStartup;
        LevelGoalModel levelData = JsonConvert.DeserializeObject<LevelGoalModel>(levelTextAsset.text);
        float timeSpent = Time.realtimeSinceStartup - time;

        Debug.Log("[Partial Parse] Time Spent : " + timeSpent);

        if (levelData != null)
        {
            string results = "Result ";
            results += "\nHard Level : " + levelData.isHardLevel;
            if (levelData.toMatchTileIds != null)
            {
                foreach (var item in levelData.toMatchTileIds)
                {
                    results += "\n" + item.Key + " : " + item.Value;
                }
            }
            else
            {
                Debug.Log("GOAL IS NULL");
            }
            Debug.Log(results);
        }
        else
        {
            Debug.Log("RESULT IS NULL");
        }
    }

    [Inspect]
    public void TryFullParse()
    {
        float time = Time.realtimeSinceStartup;
        Fentaza.Dreamscapes.LevelData levelData = LevelDataContainer.GetLevelData(levelTextAsset);
        float timeSpent = Time.realtimeSinceStartup - time;

        Debug.Log("[Full Parse] Time Spent : " + timeSpent + " " + (levelData != null));

        string results = "Result ";
        results += "\nHard Level : " + levelData.IsHardLevel;
        foreach (var item in levelData.ToMatchTileIdDict)
        {
            results += "\n" + item.Key + " : " + item.Value;
        }
        Debug.Log(results);
    }
}
