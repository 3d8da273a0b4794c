/*
 * Tile that names the tile it produces and carries sprites and explosion prefabs chosen by hit
 * points.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Match 3/Tile Data/Tile Producer Data", fileName = "Tile Producer Data", order = 2)]
public class TileProducerData : TileData {
	public TileData tileToBeProduced;

	public Sprite[] producerSprites;
	public GameObject[] explosionPrefabs;

	/// <summary>
	/// Uses hp-1 clamped to the array, so hp 1 gives the first sprite and hp 0 or less gives null.
	/// </summary>
	public Sprite GetSpriteForHp(int hp) {
		if (hp > 0 && producerSprites.Length > 0) {
			int maxHp = producerSprites.Length-1;
			if (maxHp >= 0) {
				return producerSprites [Mathf.Clamp (hp - 1, 0, maxHp)];
			}
		}
		return null;
	}

	/// <summary>
	/// Indexes by hp itself, so hp 0 picks the first prefab and large values clamp to the last.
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
