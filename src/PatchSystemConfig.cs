/*
 * Holds the patch-system settings deserialized from a JSON text asset and builds the download URLs
 * from them. Each config-file URL is the root, environment and bucket segments joined by slashes,
 * followed by that file's relative path.
 */
using Newtonsoft.Json;
using UnityEngine;
using Path = System.IO.Path;

public class PatchSystemConfig
{
    public string rootURL;
    public string activeEnvironment;
    public string bucketName;
    public bool isUsingEncryption;

    public string versionURL;
    public string adsConfigURL;
    public string analyticsConfigURL;
    public string boostersConfigURL;
    public string gameplayConfigURL;
    public string localizationConfigURL;
    public string miscConfigURL;

}

/// <summary>
/// PatchSystem Config Util
/// </summary>
public class PatchSystemConfigUtil
{

	private PatchSystemConfig _config;

	/// <summary>
	/// Loaded on first access from the Resources path PatchSystem/Config and cached afterwards; if
	/// the asset is absent, Resources.Load returns null and reading its text throws.
	/// </summary>
	private PatchSystemConfig config
	{
		get
		{
			if (_config == null)
			{
				var file = Resources.Load<TextAsset>("PatchSystem/Config");
				var json = file.text;
				_config = JsonConvert.DeserializeObject<PatchSystemConfig>(json);
			}
			return _config;
		}
	}

	private string RootURL
	{
		get
		{
			// With rootURL "a", activeEnvironment "b" and bucketName "c" this gives "a/b/c/"; the
			// trailing slash lets each partial path be appended directly.
			var url = string.Format("{0}/{1}/{2}/",
				config.rootURL,
				config.activeEnvironment,
				config.bucketName);
			return url;
		}
	}

	public bool IsUsingEncryption
	{
		get { return config.isUsingEncryption; }
	}

	#region Partial URLs

	public string VersionURL
	{
		get { return RootURL + config.versionURL; }
	}

	public string AdsURL
	{
		get { return RootURL + config.adsConfigURL; }
	}

	public string AnalyticsURL
	{
		get { return RootURL + config.analyticsConfigURL; }
	}

	public string BoostersURL
	{
		get { return RootURL + config.boostersConfigURL; }
	}

	public string GameplayURL
	{
		get { return RootURL + config.gameplayConfigURL; }
	}

	public string LocalizationURL
	{
		get { return RootURL + config.localizationConfigURL; }
	}

	public string MiscURL
	{
		get { return RootURL + config.miscConfigURL; }
	}

	#endregion

}
