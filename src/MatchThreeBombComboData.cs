/*
 * Pairs two explosive types with the effect prefab and the position setting used for their
 * combination.
 */
using UnityEngine;

[System.Serializable]
public class MatchThreeBombComboData {
	public ExplosiveType explosiveType1;

	public ExplosiveType explosiveType2;

	public GameObject explosionEffectPrefab;

	public ExplosionComboPosition explosionComboPosition = ExplosionComboPosition.TARGETED;
}
