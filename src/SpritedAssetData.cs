using UnityEngine;

/// <summary>
/// Asset drawn with one sprite; desiredEntityClass names the TileEntityData class built for it.
/// </summary>
public abstract class SpritedAssetData : AbstractAssetData
{
	public string dataName;
	public Sprite dataSprite;

	[InheritTypeList (typeof(Fentaza.Dreamscapes.TileEntityData))]
	public string desiredEntityClass;

	public override Sprite Sprite {
		get {
			return dataSprite;
		}
	}
}
