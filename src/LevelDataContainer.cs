/*
 * Keeps the level JSON assets from Resources/Data/LevelData and turns them into LevelData objects.
 * ReloadLevel fills the static levelDatas list, which the index lookups and the previous, next and
 * current-position lookups depend on. Those position lookups find a level by its LevelName, which
 * GetLevelData sets from the asset name. GetLevelFromLevelNumber instead loads "Level N" directly
 * and remembers its last result. All deserialization shares one settings object that uses
 * TypeNameHandling.Auto.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Fentaza.Dreamscapes;
using UnityEngine;

public static class LevelDataContainer
{
    public static List<TextAsset> levelDatas = new List<TextAsset>();
    public static LevelData GetLevelData(TextAsset levelDataText)
    {

        LevelData levelData;
        levelData = JsonConvert.DeserializeObject<LevelData>(levelDataText.text, LevelDataContainer.SerializerSettings);
        // LevelName comes from the asset name, not from the JSON, and the name-based position
        // lookups match on it.
        levelData.LevelName = levelDataText.name;
        return levelData;
    }

    /// <summary>
    /// A level from its name and JSON (a downloaded level), named as GetLevelData(TextAsset) names it.
    /// </summary>
    public static LevelData GetLevelData(string levelName, string levelJson)
    {
        LevelData levelData = JsonConvert.DeserializeObject<LevelData>(levelJson, LevelDataContainer.SerializerSettings);
        levelData.LevelName = levelName;
        return levelData;
    }

    /// <summary>
    /// The built-in text of level N ("Data/LevelData/Level N"), or null when there is none.
    /// </summary>
    public static TextAsset GetLevelTextFromLevelNumber(int levelNumber)
    {
        return Resources.Load<TextAsset>("Data/LevelData/Level " + levelNumber);
    }

    public static void ReloadLevel()
    {
        // Clearing first makes repeated calls replace the list rather than append to it.
        levelDatas.Clear();
        var levels = Resources.LoadAll<TextAsset>("Data/LevelData/");
        foreach (var x in levels)
        {
            levelDatas.Add(x);
        }
    }
    private static int lastCachedLevelIndex;
    private static LevelData lastCachedLevelData = null;
    /// <summary>
    /// levelIndex is 1-based: 1 returns levelDatas[0], and with 5 levels loaded, 6 logs an error
    /// and returns null.
    /// </summary>
    public static LevelData GetLevelFromIndex(int levelIndex)
    {
        if (levelDatas.Count > 0)
        {
            if (levelIndex > levelDatas.Count)
            {
                Debug.LogError("Level Data Index Not Found");
                return null;
            }
            else return GetLevelData(levelDatas[levelIndex - 1]);
        }
        else
        {
            Debug.LogError("No Level Data Loaded");
            return null;
        }
    }

    public static LevelData GetLevelFromLevelNumber(int levelIndex)
    {
        // Only the last level is cached. The first call always loads, because the cached data
        // starts null. Callers of repeated calls share the returned instance.
        if (levelIndex == lastCachedLevelIndex && lastCachedLevelData != null)
        {
            return lastCachedLevelData;
        }

        var loadLevel = Resources.Load<TextAsset>("Data/LevelData/Level " + levelIndex);
        if (loadLevel != null)
        {
            var levelData = GetLevelData(loadLevel);
            lastCachedLevelIndex = levelIndex;
            lastCachedLevelData = levelData;
            return levelData;
        }
        else { return null; }
    }

    public static LevelData GetPreviousLevel(LevelData currentLevel)
    {
        int index = levelDatas.FindIndex(x => x.name.Equals(currentLevel.LevelName));
        // The first level (index 0) has no previous level, and an unknown name gives -1; both
        // return null.
        if (index != -1 && index > 0)
        {
            return GetLevelData(levelDatas[index - 1]);

        }

        return null;
    }
    /// <summary>
    /// Returns the zero-based position in levelDatas, or -1 when the name isn't loaded. This is one
    /// less than the number GetLevelFromIndex takes.
    /// </summary>
    public static int GetCurrentLevelIndex(LevelData currentLevel)
    {
        int index = levelDatas.FindIndex(x => x.name.Equals(currentLevel.LevelName));
        return index;
    }

    public static LevelData GetNextLevel(LevelData currentLevel)
    {
        int index = levelDatas.FindIndex(x => x.name.Equals(currentLevel.LevelName));
        // The last level in the list returns null.
        if (index != -1 && (index + 1) < levelDatas.Count)
        {
            return GetLevelData(levelDatas[index + 1]);
        }
        return null;

    }
        private static Newtonsoft.Json.JsonSerializerSettings _settings;

        public static Newtonsoft.Json.JsonSerializerSettings SerializerSettings
        {
            get
            {
                if (_settings == null)
                {
                    _settings = new Newtonsoft.Json.JsonSerializerSettings();
                    // With Auto, "$type" is written and read for values whose runtime type differs
                    // from the declared one. This lets polymorphic members in level JSON
                    // deserialize to their concrete types.
                    _settings.TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto;
                }
                return _settings;
            }
        }
}
