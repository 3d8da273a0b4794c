using UnityEngine;

[CreateAssetMenu(menuName = "Match 3/Tile Data/Tile Data", fileName = "Tile Data", order = 0)]
public class TileData : SpritedAssetData {
	public GameObject matchExplosionPrefab;
	public bool destroyByAdjacent;
	public bool immortal;

	public RuntimeAnimatorController frameAnimator;

	public bool moveable = true;
	public bool interactable = true;
	public bool matchable = true; // meaning of matchable is "Can be the seed for match line". If this is false, tile marked with this class can still be cascaded into match line
	public bool destroyAble = true;

	public bool IsUseFrame {
		get {
			return frameAnimator != null;
		}
	}

	/// <summary>
	/// Equality is by dataName, not by instance, so two assets with the same name count as the same
	/// tile.
	/// </summary>
	public bool Equals(TileData other) {
		if (other == null) {
			return (this == null);
		} else {
			return dataName.Equals (other.dataName);
		}
	}
}
