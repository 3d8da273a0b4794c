/*
 * Pairs a combo count threshold with the text effect prefab for it.
 */
using System;
using UnityEngine;

[Serializable]
public class MatchThreeComboTextEffectData
{
    public int comboNeeded;
    public GameObject comboTextEffectPrefab;
}
