/*
 * Reads the announcement configuration from the Resources asset "Announcement/Config" on first use
 * and derives the announcement URLs from it. The root is
 * "{rootURL}/{activeEnvironment}/{bucketName}/", so with R, E and B it is "R/E/B/". The manifest
 * URL appends manifestURL to that root. Announcement id "7" with rawDataURL "raw" gives
 * "R/E/B/raw/7.json".
 */
using Newtonsoft.Json;
using UnityEngine;

public class AnnouncementConfig {
    public string rootURL;
    public string activeEnvironment;
    public string bucketName;
    public bool isUsingEncryption;
    
    public string manifestURL;
    public string rawDataURL;
}

public class AnnouncementConfigUtil {
    private AnnouncementConfig _config;
    /// <summary>
    /// The asset is parsed once and cached, so later edits to it are not seen while this instance
    /// lives.
    /// </summary>
    private AnnouncementConfig config {
        get {
            if(_config == null) {
                string contents = Resources.Load<TextAsset>("Announcement/Config").text;
                _config = JsonConvert.DeserializeObject<AnnouncementConfig>(contents);
            }

            return _config;
        }
    }

    private string RootURL {
        get {
            return string.Format("{0}/{1}/{2}/", config.rootURL, config.activeEnvironment, config.bucketName);
        }
    }

    public bool IsUsingEncryption { get { return config.isUsingEncryption; } }
    public string ManifestURL { get { return RootURL + config.manifestURL; } }

    public string GetRawDataURL(string announcementId) {
        return string.Format("{0}{1}/{2}.json", RootURL, config.rawDataURL, announcementId);
    }
}
