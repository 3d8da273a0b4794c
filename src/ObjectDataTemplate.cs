/*
 * Serializable lookup of the clip to play when a tile spawns. The search stops at the first entry
 * that either matches or has no tile data, and an entry with no tile data yields null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MatchThreeAudioData
{
    public List<TileAudioClipData> tileAudioClipDataSpawn;

    public AudioClip GetAudioClipSpawnForTileData(TileData td) {
        TileAudioClipData data = tileAudioClipDataSpawn.Find(x => x.tileData == null || x.tileData.Equals(td));
        if (data != null && data.tileData != null) {
            return data.audioClip;
        }
        return null;
    }
}

[System.Serializable]
public class TileAudioClipData
{
    public TileData tileData;
    public AudioClip audioClip;
}
