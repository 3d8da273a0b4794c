/*
 * Loads every LanguageData asset and sets I2's current language from a code or from the device
 * language. It forwards I2's OnLocalizeEvent as OnLocalizeSignal and fills level counts into
 * translated texts. The list is null until Initialize has run.
 */
using Fentaza.Dreamscapes;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using System;

public class LocalizationSystem : IInitializable, IDisposable
{
	[Inject] private AssetLoader assetLoader;

	[Inject] private PlayerStateData playerStateData;
	[Inject] private PlayerStateDataMutator playerStateDataMutator;

	[Inject] private OnLocalizeSignal onLocalizeSignal;

	public const string defaultLanguage = "en-US";
	public List<LanguageData> languageDataList;

	public void Initialize ()
	{
		languageDataList = assetLoader.LoadAllResources<LanguageData> ("ScriptableObject/Language Data").ToList ();
		I2.Loc.LocalizationManager.OnLocalizeEvent += OnLocalizeEventHandler;
	}

	public bool SystemLanguageExists ()
	{
		return languageDataList.Find (x => x.systemLanguage == Application.systemLanguage) != null;
	}

	/// <summary>
	/// When no asset matches the device language, langData is null and the log line throws;
	/// SystemLanguageExists tells whether one matches.
	/// </summary>
	public void SetAutoSystemLanguage ()
	{
		var langData = languageDataList.Find (x => x.systemLanguage == Application.systemLanguage);
		Debug.Log("[SOLLERIO:Localization] Auto System Language : " + langData.languageCode);
		SetLanguage (langData.languageCode);
	}

	/// <summary>
	/// An unknown code falls back to en-US without touching player state; only a code I2 knows is
	/// stored.
	/// </summary>
	public void SetLanguage (string languageCode)
	{
		if (!I2.Loc.LocalizationManager.HasLanguage (languageCode, true, true, true)) {
			Debug.LogErrorFormat ("[SOLLERIO:Localization] Language Code {0} Not Found", languageCode);
			I2.Loc.LocalizationManager.CurrentLanguage = defaultLanguage;
		} else {
			playerStateDataMutator.SetCurrentLanguage (languageCode);
			I2.Loc.LocalizationManager.CurrentLanguage = languageCode;
		}
	}

	/// <summary>
	/// Translation is fetched unparsed so the braces survive, since parsing would split on them and
	/// look up [LEVEL_COUNT] as a term. At level 12, "Level {[LEVEL_COUNT]}" becomes "Level 12".
	/// </summary>
	public string ParseLevelCount (string translationTerms)
	{
		return LocalizationWrapper.GetTranslation (translationTerms, false).Replace ("{[LEVEL_COUNT]}", playerStateData.level.Value.ToString());
	}

	/// <summary>
	/// Like ParseLevelCount, with a friend's level in place of the player's.
	/// </summary>
	public string ParseFriendLevelCount (string translationTerms, string levelCount)
	{
		return LocalizationWrapper.GetTranslation (translationTerms, false).Replace ("{[LEVEL_COUNT]}", levelCount);
	}

	public void Dispose ()
	{
		I2.Loc.LocalizationManager.OnLocalizeEvent -= OnLocalizeEventHandler;
	}

	/// <summary>
	/// Passes on the current language, read after I2 has switched.
	/// </summary>
	void OnLocalizeEventHandler ()
	{
		onLocalizeSignal.Fire (LocalizationWrapper.GetLanguage ());
	}
}
