/*
 * Picks the pop prefab and animators for a goal asset. Each entry's goalKey is compared with the
 * asset's object name, and the first match wins. An asset with no matching entry gets the default
 * entry, which is null if none was assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GoalObjectMapData {
    public GoalObjectData defaultGoalObjectData;
    public List<GoalObjectData> goalObjectDataList;

    public GoalObjectData GetGoalObjectData(AbstractAssetData aad) {
        GoalObjectData temp = goalObjectDataList.Find(x => x.goalKey.Equals(aad.name));
        if (temp != null) {
            return temp;
        } else {
            return defaultGoalObjectData;
        }
    }
}

[Serializable]
public class GoalObjectData {
    public string goalKey;
    public GameObject popObjectPrefab;
    public RuntimeAnimatorController basePopAnimator;
    public RuntimeAnimatorController additionalAnimator;
}
