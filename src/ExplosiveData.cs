using UnityEngine;

/// <summary>
/// A bomb tile. A match of requiredTile tiles makes it; explosiveRadiusPrefab is what it sets off.
/// </summary>
[CreateAssetMenu (menuName="Match 3/Tile Data/Explosive Data", fileName="Explosive Data", order=4)]
public class ExplosiveData : ColoredTileData {
	public ExplosiveType explosiveType;
	public GameObject explosiveRadiusPrefab;
	public int requiredTile;
	public bool requireColor;
}
