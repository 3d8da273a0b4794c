/*
 * Editor asset that holds an AppConfigUnified. Assigning a JSON TextAsset parses it into appConfig
 * and then notifies OnDataChanged subscribers. Its inspector buttons hand the whole asset to
 * AppConfigEditor for saving, exporting or checking levels.
 */
using System;
using AdvancedInspector;
using UnityEngine;

[CreateAssetMenu(menuName = "Dreamscapes/App Config", fileName = "AppConfigContainer", order = 0)]
public class AppConfigUnifiedContainer : ScriptableObject, IDataChanged
{
	private TextAsset			appConfigJSON;

	public AppConfigUnified		appConfig;

	[TextField(TextFieldType.Folder)]
	public string				levelFolderPath;

	[Inspect]
	public TextAsset AppConfigJSON
	{
		get
		{
			return appConfigJSON;
		}
		set
		{
			// The field is stored before parsing, so a failed or null assignment still replaces
			// the reference while appConfig keeps its previous value.
			appConfigJSON = value;

			if (appConfigJSON != null)
			{
				try
				{
					AppConfigUnified parsedConfig = AppConfigParser.ParseJson(value.text);
					appConfig = parsedConfig;
				}
				catch (Exception)
				{
					Debug.LogError("[SOLLERIO:Config] App Config JSON Not Compatible");
				}
			}

			// Runs in every case, including a null value or a failed parse.
			RefreshData();
		}
	}

	public event GenericEventHandler OnDataChanged;

	public void DataChanged()
	{
	}

	private void RefreshData()
	{
		if (OnDataChanged != null)
		{
			OnDataChanged();
		}
	}

	[Inspect(11)]
	public void SaveToDefaultConfig()
	{
		AppConfigEditor.SaveDefaultConfig(this);
	}

	[Inspect(12)]
	public void ExportAsJSONManifest()
	{
		AppConfigEditor.ExportConfig(this);
	}

	[Inspect(13)]
	public void SaveAndExportManifest()
	{
		AppConfigEditor.SaveDefaultConfig(this);
		AppConfigEditor.ExportConfig(this);
	}

	[Inspect(14)]
	public void CheckLevelInHashedLevelFolder()
	{
		AppConfigEditor.CheckLevelInHashedLevelFolder(this);
	}
}
