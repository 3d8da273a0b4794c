/*
 * Serializable asset holder for the match-three special effects, the win-streak confirm window,
 * and the combo text effect entries looked up by combo count.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

using Zenject;

using Fentaza.Dreamscapes;
using Fentaza.Dreamscapes.UI;

[Serializable]
public class MatchThreeSpecialAsset
{
	public GameObject spawnInitBoosterEffect;

	public GameObject winStreakEffectPrefab;
	public WindowStruct confirmWinStreakLoseConfirmWindow;
	public List<MatchThreeComboTextEffectData> matchThreeComboTextEffectDataList;

	public MatchThreeSpecialAsset()
    {
		matchThreeComboTextEffectDataList = new List<MatchThreeComboTextEffectData>();
    }

	/// <summary>
	/// Returns the entry with the highest comboNeeded not above currentCombo. Example: thresholds
	/// 3, 5 and 8 with combo 6 give the entry for 5. With no qualifying entry it returns null, and
	/// on ties the first entry wins.
	/// </summary>
	public MatchThreeComboTextEffectData GetMatchThreeComboTextEffectData(int currentCombo)
	{
		List<MatchThreeComboTextEffectData> listInstance = matchThreeComboTextEffectDataList.FindAll(x => currentCombo >= x.comboNeeded);
		if (listInstance != null && listInstance.Count > 0)
		{
			int max = listInstance.Max(x => x.comboNeeded);
			return listInstance.Find(x => x.comboNeeded.Equals(max));
		}

		return null;
	}
}
