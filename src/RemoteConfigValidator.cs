/*
 * Compares the running app version with the versions named in the downloaded version config and
 * reports an outdated app by throwing: a mandatory-update exception when it is below the mandatory
 * version, otherwise an older-version exception.
 */
using Newtonsoft.Json;
using UnityEngine;

public class RemoteConfigValidator
{
	
	public void Validate(GameConfigJson remoteConfig)
	{
		CompareVersion(remoteConfig);
	}

	void CompareVersion(GameConfigJson remoteConfigJson)
	{
		// 2.3.4test
		var parsedVersion = ParseVersion(Application.version);
		var currentVersion = new System.Version(parsedVersion);

		var configVersion = JsonConvert.DeserializeObject<ConfigVersion>(remoteConfigJson.Version);
		var remoteAppVersion = new System.Version(configVersion.appVersion);
		var mandatoryUpdateVersion = new System.Version(configVersion.mandatoryUpdateVersion);

		// An equal or newer app passes silently; the mandatory check is reached only when the app
		// is older than appVersion.
		int compareVersionResult = currentVersion.CompareTo(remoteAppVersion);
		if (compareVersionResult < 0)
		{
			bool isNeedMandatoryUpdate = CheckMandatoryUpdate(currentVersion, mandatoryUpdateVersion);
			if (isNeedMandatoryUpdate)
			{
				throw new MandatoryUpdateVersionException("App's Current Version need to be Updated");
			}
			else
			{
				throw new OlderVersionException("App's Current Version is Lower than Cloud Config");
			}
		}
	}

	/// <summary>
	/// Cuts the string at the first non-digit after the last dot so System.Version can parse it, so
	/// "1.5.10b" becomes "1.5.10". A string without a dot is scanned from index 0.
	/// </summary>
	string ParseVersion(string version)
	{
		int index = version.Length;

		for (int i = version.LastIndexOf('.') + 1; i < version.Length; i++)
		{
			if (!char.IsDigit(version[i]))
			{
				index = i;
				break;
			}
		}

		return version.Substring(0, index);
	}

	bool CheckMandatoryUpdate(System.Version currentVersion, System.Version mandatoryUpdateVersion)
	{
		int compareMandatoryResult = currentVersion.CompareTo(mandatoryUpdateVersion);
		return compareMandatoryResult < 0;
	}

}

[System.Serializable]
public class ConfigVersion
{
	public string appVersion;
	public string mandatoryUpdateVersion;
}
