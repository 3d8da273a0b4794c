/*
 * Entry points called by the config asset's inspector buttons. SaveDefaultConfig and ExportConfig
 * both funnel into SaveConfig with hashing on; they differ in whether the level folder is
 * extracted and in the target path. ValidateAppConfig reports a container as invalid when its
 * level folder path is unset.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppConfigEditor
{
	public static void SaveDefaultConfig(AppConfigUnifiedContainer appConfigContainer)
	{
		// A fixed folder under the project's Assets directory (Application.dataPath), passed as
		// overridePath with extractLevelFolder turned off.
		string defaultConfigPath = Application.dataPath + "/@@-SOLLERIO/00-Distribution/Resources/Global Settings/";
		SaveConfig(appConfigContainer, true, false, defaultConfigPath);
	}

	public static void ExportConfig(AppConfigUnifiedContainer appConfigContainer)
	{
		SaveConfig(appConfigContainer, true, true, string.Empty);
	}

	public static void SaveConfig(AppConfigUnifiedContainer appConfigContainer, bool useHash = true, bool extractLevelFolder = true, string overridePath = "")
	{
	}

	private static bool ValidateAppConfig(AppConfigUnifiedContainer appConfigContainer)
	{
		string title = "App Config Validation";
		string message = string.Empty;
		string closeLabel = "Close";
		bool isValid = true;

		// Only the level folder path is checked, and both null and empty fail the check.
		if (string.IsNullOrEmpty(appConfigContainer.levelFolderPath))
		{
			isValid = false;
			message = "Please specify the level folder path";
		}

		return isValid;
	}

	private static void CreateLevelFiles(string targetPath, List<TextAsset> textAssets, List<LevelDataManifestModel> manifestModelList)
	{
	}

	public static void CheckLevelInHashedLevelFolder(AppConfigUnifiedContainer appConfigContainer)
	{
	}
}
