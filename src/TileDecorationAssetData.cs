/*
 * Groups a tile decoration's front and back sprites with its explosion particle prefab.
 */
using UnityEngine;

[System.Serializable]
public class TileDecorationAssetData
{
    public Sprite tileDecorationFrontSprite = null;
    public Sprite tileDecorationBackSprite = null;
    public GameObject particleExplosionPrefab = null;
}
