using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Keeps the last good game config in a file in the save folder; the built-in default comes from
/// the "Global Settings" resources.
/// </summary>
public class LocalConfigManager
{
    private const string LOCAL_CONFIG_FILE_NAME = "GameConfig.json";
    private const string DEFAULT_CONFIG_PATH = "Global Settings/";

    private string LocalConfigPath
    {
        get { return Path.Combine(Application.persistentDataPath, LOCAL_CONFIG_FILE_NAME); }
    }

    public bool SaveLocalConfig(GameConfigJson configJson)
    {
        try
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(LocalConfigPath, JsonConvert.SerializeObject(configJson));
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogError("Save Local Config Error : " + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// False when no config was saved yet or the saved one cannot be read.
    /// </summary>
    public bool LoadLocalConfig(out GameConfigJson configJson)
    {
        configJson = null;
        try
        {
            if (!File.Exists(LocalConfigPath))
                return false;
            configJson = JsonConvert.DeserializeObject<GameConfigJson>(File.ReadAllText(LocalConfigPath));
            return configJson != null;
        }
        catch (Exception ex)
        {
            Debug.LogError("Load Local Config Error : " + ex.Message);
            return false;
        }
    }

    public GameConfigJson LoadDefaultConfig()
    {
        return new GameConfigJson(
            LoadDefaultPart("Version"),
            LoadDefaultPart("Ads"),
            LoadDefaultPart("Analytics"),
            LoadDefaultPart("Boosters"),
            LoadDefaultPart("Gameplay"),
            LoadDefaultPart("Localization"),
            LoadDefaultPart("Misc"));
    }

    private string LoadDefaultPart(string name)
    {
        return Resources.Load<TextAsset>(DEFAULT_CONFIG_PATH + name).text;
    }
}
