/// <summary>
/// Stores, checks, loads and deletes level JSON through ES2, under keys made of a fixed prefix plus
/// the level ID. All calls share one lazily created settings object that turns on encryption and
/// saves to PlayerPrefs.
/// </summary>
public class LevelConfigManager
{
    private const string PREFIX_LEVEL_KEY = "configJson/level-data-";
    private ES2Settings _settings;

    public LevelConfigManager() { }

    private ES2Settings Settings
    {
        get
        {
            if (_settings is null)
            {
                this._settings = new ES2Settings();
                _settings.encrypt = true;
                _settings.encryptionType = ES2Settings.EncryptionType.Obfuscate;
                _settings.saveLocation = ES2Settings.SaveLocation.PlayerPrefs;
            }
            return this._settings;
        }
    }

    public void SaveLevelData(string levelID, string levelJsonContent)
    {
        ES2.Save<string>(levelJsonContent, PREFIX_LEVEL_KEY + levelID, Settings);
    }

    public void RemoveLevelData(string levelID)
    {
        // The existence check first means Delete is only called for a key that is present.
        if (LevelDataExists(levelID))
        {
            ES2.Delete(PREFIX_LEVEL_KEY + levelID, Settings);
        }
    }

    public bool LevelDataExists(string levelID)
    {
        return ES2.Exists(PREFIX_LEVEL_KEY + levelID, Settings);
    }

    /// <summary>
    /// Returns an empty string rather than null when no entry exists; GetLevelFromLevelID tests for
    /// this with IsNullOrEmpty.
    /// </summary>
    public string LoadLevelContent(string levelID)
    {
        if (LevelDataExists(levelID))
        {
            return ES2.Load<string>(PREFIX_LEVEL_KEY + levelID, Settings);
        }
        return string.Empty;
    }
}
