/*
 * Turns level numbers or level ids into parsed LevelGoalModel objects. For a 1-based level number
 * it prefers the downloaded level manifest and fetches that level's content through
 * LevelConfigManager. If the manifest is absent or empty, it uses the text assets from
 * LevelDataContainer. Empty content yields null. Otherwise LevelGoalModelParser deserializes the
 * JSON and attaches the level name and raw content to the model. Lookup by level id goes straight
 * to LevelConfigManager.
 */
using UnityEngine;
using Zenject;
using Fentaza.Dreamscapes;

public class LevelGoalModelLoader
{
    [Inject]
    private BookKeepingLoadData bookKeepingLoadData;

    [Inject]
    private LevelConfigManager levelConfigManager;

    private int lastCachedLevelNumber;
    private LevelGoalModel lastCachedGoalModel;

    public LevelGoalModel GetLevelFromLevelNumber(int levelNumber)
    {
        // Returns the remembered model when the number matches and a model is held.
        if (levelNumber == lastCachedLevelNumber && lastCachedGoalModel != null)
        {
            return lastCachedGoalModel;
        }
        LevelGoalModel goalModel = null;

        // The manifest is used only when it exists and holds at least one entry; otherwise the
        // LevelDataContainer text lookup is the source.
        bool isManifestContainerLoaded =  (bookKeepingLoadData.levelDataManifestContainer != null) && (bookKeepingLoadData.levelDataManifestContainer.Count > 0);

        string levelName = string.Empty;
        string levelContent = string.Empty;

        if(isManifestContainerLoaded) 
        {
            // Level numbers are 1-based: level 3 reads manifest entry 2, and a number past the end
            // leaves the content empty, so null is returned.
            if ((levelNumber - 1) < bookKeepingLoadData.levelDataManifestContainer.Count)
            {
                LevelDataManifestModel levelData = bookKeepingLoadData.levelDataManifestContainer[(levelNumber - 1)];      
                levelName = levelData.levelID;
                levelContent = levelConfigManager.LoadLevelContent(levelData.levelID);
            }
        }
        else 
        {
            TextAsset textAsset = LevelDataContainer.GetLevelTextFromLevelNumber(levelNumber);
            if (textAsset != null)
            {
                // In this branch the text asset's name becomes the level name.
                levelName = textAsset.name;
                levelContent = textAsset.text;
            }

        }
        
        // Empty content from either source returns null without parsing.
        if (!string.IsNullOrEmpty(levelContent))
        {
            goalModel = LevelGoalModelParser.ParseLevelGoalModel(levelName, levelContent);       
        }

        return goalModel;
    }

    public LevelGoalModel GetLevelFromLevelID(string levelID)
    {
         string levelContent = levelConfigManager.LoadLevelContent(levelID);


        if (string.IsNullOrEmpty(levelContent))
            return null;

        // The level id doubles as the level name here.
        LevelGoalModel goalModel = LevelGoalModelParser.ParseLevelGoalModel(levelID, levelContent); 

        return goalModel;
    }

}

public class LevelGoalModelParser
{
    public static LevelGoalModel ParseLevelGoalModel(string levelName, string content)
    {
        // Json.NET fills the goal fields; the name and the raw JSON are then attached, so the full
        // content stays with the model.
        LevelGoalModel lgm = Newtonsoft.Json.JsonConvert.DeserializeObject<LevelGoalModel>(content);
        lgm.levelContentData = new LevelContentData(levelName, content);
        return lgm;
    }
}
