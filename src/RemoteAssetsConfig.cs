/*
 * Builds server URLs from a JSON settings file in Resources, whose path comes from the app
 * environment data. The file is read and parsed on first access and then cached. Each URL is the
 * root URL joined to a bucket or path with no separator added; level and announcement URLs also
 * append the ID and .json.
 */
using Zenject;
using SA.Foundation.Templates;
using UnityEngine;
using UnityEngine.Assertions;
using Newtonsoft.Json;

/// <summary>
/// Filled from the settings JSON by field name; the bucket and path fields are relative to rootURL.
/// </summary>
public class RemoteAssetsConfigsModel
{
    public string rootURL;
    public string activeEnvironment;
    public bool isUsingEncryption;
    public string appConfigURL;
    public string assetBundlesBucket;
    public string announcementManifestURL;
    public string announcementDataBucket;
    public string matchThreeLevelsBucket;
    public string imagesBucket;
}

public class RemoteAssetsConfig
{
    [Inject] private AppEnvironmentData appEnvironmentData;

    private RemoteAssetsConfigsModel _config;
    /// <summary>
    /// The settings are read on first access rather than in the constructor, since Zenject injects
    /// appEnvironmentData after construction and its path is needed here.
    /// </summary>
    private RemoteAssetsConfigsModel config
    {
        get
        {
            if (_config is null)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log(appEnvironmentData.ENV);
                    Debug.Log(appEnvironmentData.patchConfigPath);
                }


                var serverConfigJsonData = Resources.Load<TextAsset>(appEnvironmentData.patchConfigPath).text;
                Debug.Log(serverConfigJsonData);
                _config = JsonConvert.DeserializeObject<RemoteAssetsConfigsModel>(serverConfigJsonData);
            }
            return _config;
        }
    }

    public RemoteAssetsConfig()
    {
    }

    public bool IsUsingEncryption { get { return config.isUsingEncryption; } }

    public string AppConfigURL
    {
        get
        {
            if (Debug.isDebugBuild) { Debug.Log(config.rootURL + config.appConfigURL); }
            return config.rootURL + config.appConfigURL;
        }
    }

    public string AssetBundlesRootURL { get { return config.rootURL + config.assetBundlesBucket; } }

    public string AnnouncementManifestURL { get { return config.rootURL + config.announcementManifestURL; } }

    public string GetAnnouncementDataURL(string announcementId) { return config.rootURL + config.announcementDataBucket + announcementId + ".json"; }
    public string ImagesRootURL { get { return config.rootURL + config.imagesBucket; } }


    public string GetLevelDataURL(LevelDataManifestModel levelDataManifestModel)
    {
        // Root R, bucket B and level ID L give R + B + L + .json, so any separators must already
        // be in the configured strings.
        return config.rootURL + config.matchThreeLevelsBucket + levelDataManifestModel.levelID + ".json";
    }

    public string GetLevelDataURL(string levelID)
    {
        return config.rootURL + config.matchThreeLevelsBucket + levelID + ".json";
    }
}
