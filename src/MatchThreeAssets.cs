/*
 * References for the tile prefab, empty tile and grid data, explosives and particle prefabs.
 * Explosive data can be looked up by match size, by type or by list position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MatchThreeAssets {
	[Header ("Tile")]
	public GameObject tilePrefab;
	public TileData noneTileData;

	[Header ("Grid")]
	public GridData gridNone;

	[Header ("Explosives")]
	public List<ExplosiveData> explosives;

	[Header ("Particles")]
	public GameObject particleSelectionPrefab;
	public int particleSelectionInitPoolSize;
	public GameObject particleGridGlowPrefab;

	/// <summary>
	/// Takes the last explosive in list order whose requiredTile the count reaches, not the largest
	/// requirement. If none qualify it falls back to index 0. With requirements 4, 5, 7, a count of
	/// 6 gives the second entry.
	/// </summary>
	public ExplosiveData GetExplosiveData(int tileCount) {
		int explosiveCount = explosives.Count;
		int targetIndex = 0;
		for (int i = 0; i < explosiveCount; i++) {
			if (tileCount >= explosives [i].requiredTile) {
				targetIndex = i;
			}
		}
		return explosives[targetIndex];
	}

	public ExplosiveData GetExplosiveData(ExplosiveType expType) {
		// Returns null when no explosive has that type.
		return explosives.Find (x => x.explosiveType == expType);
	}

	public ExplosiveData GetExplosiveDataIndex(int index) {
		return explosives[index];
	}
}
