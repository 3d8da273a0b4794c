/*
 * Deserializes a text asset's contents, a JSON array, into DialogueData entries using
 * Newtonsoft.Json.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public static class TextAssetExtension
{
	public static List<DialogueData> GetDialogueJSONData(this TextAsset textAsset)
	{
		return JsonConvert.DeserializeObject<List<DialogueData>>(textAsset.text);
	}
}
