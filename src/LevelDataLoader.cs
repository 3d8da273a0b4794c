/*
 * Resolves a level either from the downloaded manifest or from bundled resources. When the
 * bookkeeping manifest has entries, level numbers are 1-based indexes into it, and the content is
 * read from LevelConfigManager by the entry's ID. Otherwise LevelDataContainer looks the number up
 * directly. A number past the end of the manifest yields empty content or a null level.
 */
using Zenject;
using Fentaza.Dreamscapes;
using System;

public class LevelDataLoader
{
    [Inject] private BookKeepingLoadData bookKeepingLoadData;
    [Inject] private LevelConfigManager levelConfigManager;

    private int lastCachedLevelNumber;
    private LevelData lastCachedLevelData = null;

    public LevelDataLoader() { }
    
    public LevelContentData GetLevelContentFromLevelNumber(int levelNumber) 
    {
        // Starts with an empty name and empty content, so every path returns a non-null object.
        var content = new LevelContentData(string.Empty, string.Empty);

        var isNewContent = (bookKeepingLoadData.levelDataManifestContainer != null && bookKeepingLoadData.levelDataManifestContainer.Count > 0);

        if (isNewContent)
        {
            // Level 1 maps to index 0. With 50 manifest entries, level 50 reads index 49, and
            // level 51 skips the branch and returns empty name and content.
            var targetIndex = levelNumber - 1;
            if (targetIndex < bookKeepingLoadData.levelDataManifestContainer.Count)
            {
                var levelData = bookKeepingLoadData.levelDataManifestContainer[levelNumber - 1];
                content.levelName = levelData.levelID;
                content.levelContent = levelConfigManager.LoadLevelContent(levelData.levelID);
            }
        }
        else
        {
            var levelResources = LevelDataContainer.GetLevelTextFromLevelNumber(levelNumber);
            if (levelResources != null)
            {
                content.levelName = levelResources.name;
                content.levelContent = levelResources.text;
            }
        }

        return content;
    }

    public LevelData GetLevelFromLevelNumber(int levelNumber)
    {
        if (levelNumber == lastCachedLevelNumber && lastCachedLevelData != null)
        {
            return lastCachedLevelData;
        }

        LevelData levelData = null;

        var isNewConfig = (bookKeepingLoadData.levelDataManifestContainer != null && bookKeepingLoadData.levelDataManifestContainer.Count > 0);

        if (isNewConfig)
        {
            var targetIndex = levelNumber - 1;
            if (targetIndex < bookKeepingLoadData.levelDataManifestContainer.Count)
            {
                var manifest = bookKeepingLoadData.levelDataManifestContainer[levelNumber - 1];
                var levelJson = levelConfigManager.LoadLevelContent(manifest.levelID);
                levelData = LevelDataContainer.GetLevelData(manifest.levelID, levelJson);
            }
        }
        else
        {
            // Without manifest entries, the number goes straight to the bundled container.
            levelData = LevelDataContainer.GetLevelFromLevelNumber(levelNumber);
        }

        return levelData;
    }

    public LevelData GetLevelFromLevelID(string levelID)
    {
        var levelJson = levelConfigManager.LoadLevelContent(levelID);

        // A missing entry comes back from LoadLevelContent as an empty string, so null is returned
        // instead of parsing nothing.
        if (string.IsNullOrEmpty(levelJson))
        {
            return null;
        }

        var levelData = LevelDataContainer.GetLevelData(levelID, levelJson);
        return levelData;

    }
}
