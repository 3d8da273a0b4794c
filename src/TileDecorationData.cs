/*
 * Decoration placed on a tile, with sprites and explosion prefabs chosen by hit points. It also
 * has flags for movement, interaction, matching, hiding the tile and explosive damage.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Match 3/Tile Decoration Data", fileName = "Tile Decoration Data", order = 4)]
public class TileDecorationData : AbstractAssetData {
    public Sprite[] tileDecorationSprite;
    public GameObject[] particleExplosionPrefab;

    public bool moveable = false;
    public bool interactable = false;
    public bool matchable = false;
    public bool hideTile = false;
    public bool destroyableByExplosive = true;

    /// <summary>
    /// The icon is the last sprite, the one GetSpriteForHp returns at the highest hit points.
    /// </summary>
    public override Sprite Sprite {
        get {
            if (tileDecorationSprite != null && tileDecorationSprite.Length > 0) {
                return tileDecorationSprite[tileDecorationSprite.Length - 1];
            }
            return null;
        }
    }

    public Sprite GetSpriteForHp(int hp) {
        // Hit points 1 maps to the first sprite. Zero or less also gives the first, and hit points
        // past the end give the last.
        return tileDecorationSprite[Mathf.Clamp(hp - 1, 0, tileDecorationSprite.Length - 1)];
    }

    public GameObject GetExplosionForHp(int hp) {
		return particleExplosionPrefab[Mathf.Clamp(hp - 1, 0, tileDecorationSprite.Length - 1)];
    }
}
