/*
 * One selectable language as an asset; LocalizationSystem loads them all and matches
 * systemLanguage against the device language.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Dreamscapes/LanguageData", fileName = "Language Data", order = 0)]
public class LanguageData : ScriptableObject
{
	public string languageCode;
	public string languageName;
	public Sprite languageIcon;
	public SystemLanguage systemLanguage;

	/// <summary>
	/// Prefers the translation of Language/lang/ plus the code, falling back to languageName when
	/// that comes back null or empty.
	/// </summary>
	public string LanguageName {
		get {
			string translation = Fentaza.Dreamscapes.LocalizationWrapper.GetTranslation ("Language/lang/" + languageCode);
			if(string.IsNullOrEmpty(translation)) {
				return languageName;
			}
			return translation;
		}
	}
}
