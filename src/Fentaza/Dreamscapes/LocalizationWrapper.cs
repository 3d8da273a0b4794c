namespace Fentaza.Dreamscapes
{
	public static class LocalizationWrapper
	{
		public static string GetLanguage()
		{
			return I2.Loc.LocalizationManager.CurrentLanguage;
		}

		public static string GetTranslation(string term, bool parse = true)
		{
			string translation;

			//Try Get Translation
			//If Get Success -> Parse The Localzed Text
			if (parse && I2.Loc.LocalizationManager.TryGetTranslation (term, out translation))
				return ParseTranslation (translation);

			// Reached when parsing is off or the term is missing.
			return I2.Loc.LocalizationManager.GetTranslation (term);
		}

		// Splash texts keep their {0} placeholders for string.Format, so they are not parsed.
		public static string GetSplashTranslation(string term)
		{
			return GetTranslation ("Splash/" + term, false);
		}

		public static string GetDialogueTranslation(string dialogueId, bool parse)
		{
			return GetTranslation ("Dialogues/" + dialogueId, parse);
		}

		public static string GetIAPTitleTranslation(string iapId)
		{
			return GetTranslation ("IAP/" + iapId + "/title");
		}

		public static string ParseTranslation(string input)
		{
			// The odd-indexed pieces sat between braces and are looked up as terms. For example,
			// "Get {Gold}!" splits into "Get ", "Gold" and "!", and "Gold" is replaced by its
			// translation.
			string[] subStrings = input.Split('{', '}');

			//Parse Locked Text
			for(int i = 1; i < subStrings.Length; i+=2) {
				if (!string.IsNullOrEmpty (subStrings [i]))
					subStrings [i] = I2.Loc.LocalizationManager.GetTranslation (subStrings [i]);
			}
				
			//Concat String Back
			string finalResult = string.Empty;
			for(int i = 0; i < subStrings.Length; i++) {
				finalResult += subStrings [i];
			}

			return finalResult;
		}
	}
}
