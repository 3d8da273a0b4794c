/*
 * Holds a level's goals as parsed from JSON: tile keys with target counts and a hard-level flag.
 * GetGoals turns each key into a Goal carrying its asset, icon and goal type, loaded through
 * AbstractAssetDataLoader.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
[JsonConverter(typeof(JsonPathConverter))]
public class LevelGoalModel
{
    public LevelContentData levelContentData;

    [JsonProperty(PropertyName = "ToMatchTileIds")]
    public Dictionary<string, int> toMatchTileIds { get; set; }

    [JsonProperty(PropertyName = "IsHardLevel")]
    public bool isHardLevel { get; set; }

    public List<Goal> GetGoals()
    {
        var resultList = new List<Goal>();
        var keyList = new List<string>(toMatchTileIds.Keys);
        foreach (var key in keyList)
        {
            // Each key must resolve to an asset in one of the loader's folders, because the result
            // is read below without a check.
            var tileData = AbstractAssetDataLoader.GetData<AbstractAssetData>(key);
            var goal = new Goal();
            goal.dataTarget = tileData;
            goal.target = toMatchTileIds[key];

            goal.goalIcon = tileData.Sprite;
            goal.goalType = tileData.goalType;

            resultList.Add(goal);
        }
        return resultList;
    }
}

public class LevelContentData
{
    public string levelName;
    public string levelContent;

    public LevelContentData(string levelName, string levelContent)
    {
        this.levelName = levelName;
        this.levelContent = levelContent;
    }
}
