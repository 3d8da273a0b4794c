/*
 * Picks an override goal icon entry for an asset by comparing each entry's goalKey with the
 * asset's object name. The first match wins, and a miss falls back to the default entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GoalSpriteMapData {
	public GoalObjectSpriteData defaultGoalObjectData;
	public List<GoalObjectSpriteData> goalObjectDataList;
	public GoalObjectSpriteData GetGoalObjectData(AbstractAssetData aad) {
		GoalObjectSpriteData temp = goalObjectDataList.Find (x => x.goalKey.Equals(aad.name));
		if (temp != null) {
			return temp;
		} else {
			return defaultGoalObjectData;
		}
	}
}

[Serializable]
public class GoalObjectSpriteData {
	public string goalKey;
	public Sprite overideGoalIcon;
}
