using System.Collections.Generic;

namespace Dreamscapes.Quest
{
	/// <summary>
	/// Quest texts by key, then by language code.
	/// </summary>
	public class QuestLocalization
	{
		public Dictionary<string, Dictionary<string, string>> localizationDict = new Dictionary<string, Dictionary<string, string>>();
	}
}
