/*
 * Serializable models for an ordered manifest of level ids. The container starts with an empty
 * list that callers add to and remove from. Each entry holds only a level id. Both classes have
 * parameterless constructors, as deserializers need.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelDataManifestContainerModel
{
    public List<LevelDataManifestModel> levelDataManifestModelList;

    public LevelDataManifestContainerModel()
    {
        levelDataManifestModelList = new List<LevelDataManifestModel>();
    }

    public void AddLevelDataManifestModel(LevelDataManifestModel data)
    {
        levelDataManifestModelList.Add(data);
    }
    public void RemoveLevelDataManifestModel(LevelDataManifestModel data)
    {
        // Removes only the first matching entry and compares by reference, since the model defines
        // no Equals.
        levelDataManifestModelList.Remove(data);
    }

}

[Serializable]
public class LevelDataManifestModel
{  
    public string levelID;
    /// <summary>
    /// Parameterless constructor for deserializers that create the object before setting levelID.
    /// </summary>
    public LevelDataManifestModel(){}
    public LevelDataManifestModel(string levelID)
    {
        this.levelID = levelID;
    }
}
