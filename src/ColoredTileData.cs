/*
 * Maps other tile data to a sprite and a frame animator through a list of pairs. Both lookups take
 * the first pair whose key equals the given tile data and return null when no pair matches.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu (menuName="Match 3/Tile Data/Colored Tile Data", fileName="Colored Tile Data", order=3)]
public class ColoredTileData : TileData {
	[ExplosiveColorSprite]
	public List<ExplosiveColorPair> explosiveColorSprite;

	public Sprite GetSpriteForColor(TileData td) {
		// Find stops at the first match, so a duplicate key in a later pair is never reached.
		ExplosiveColorPair temp = explosiveColorSprite.Find (x => x.explosiveColorKey.Equals(td));
		if (temp != null) {
			return temp.explosiveColorSprite;
		} else {
			return null;
		}
	}

	public RuntimeAnimatorController GetFrameAnimatorForColor(TileData td) {
		ExplosiveColorPair temp = explosiveColorSprite.Find (x => x.explosiveColorKey.Equals(td));
		if (temp != null) {
			return temp.frameAnimator;
		} else {
			return null;
		}
	}
}
