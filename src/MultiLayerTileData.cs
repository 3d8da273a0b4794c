/*
 * Tile with one sprite and one explosion prefab per layer, both chosen by hit points.
 */
using UnityEngine;

[CreateAssetMenu (menuName="Match 3/Tile Data/Multi Layer Tile Data", fileName="Multi Layer Tile Data", order=6)]
public class MultiLayerTileData : TileData {
	public Sprite[] tileLayerSprites;

	public GameObject[] explosionPrefabs;

	/// <summary>
	/// Hit points 1 picks the first sprite, and values past the array clamp to the last. Zero or
	/// negative hit points give null.
	/// </summary>
	public Sprite GetSpriteForHp(int hp) {
		if (hp > 0 && tileLayerSprites.Length > 0) {
			int maxHp = tileLayerSprites.Length-1;
			if (maxHp >= 0) {
				return tileLayerSprites [Mathf.Clamp (hp - 1, 0, maxHp)];
			}
		}
		return null;
	}

	/// <summary>
	/// Explosions index by hit points directly rather than hp-1, so hp 0 gives the first prefab and
	/// hp 2 the third.
	/// </summary>
	public GameObject GetExplosionPrefabForHp(int hp) {
		if (explosionPrefabs.Length > 0) {
			int maxHp = explosionPrefabs.Length-1;
			if (maxHp >= 0) {
				return explosionPrefabs [Mathf.Clamp (hp, 0, maxHp)];
			}
		}
		return null;
	}
}
