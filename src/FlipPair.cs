/*
 * Maps one of two tile data to the other; GetFlipPair returns null for tile data matching neither.
 */
using UnityEngine;

[System.Serializable]
public class FlipPair {
    public TileData tileDataOrigin;
    public TileData tileDataFlip;

    public TileData GetFlipPair(TileData tileData) {
        if (tileData.Equals(tileDataOrigin)) {
            return tileDataFlip;
        }

        if (tileData.Equals(tileDataFlip)) {
            return tileDataOrigin;
        }

        return null;
    }
}
