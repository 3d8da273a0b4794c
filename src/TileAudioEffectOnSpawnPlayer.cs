/*
 * Plays a spawn sound for each tile spawned. Zenject calls Initialize to start listening to the
 * tile-spawned signal and Dispose to stop. The spawned tile's data picks its clip from the
 * injected audio table, and tiles with no behaviour data or no matching clip stay silent.
 */
using UnityEngine;
using Zenject;
using ModestTree;
using System;
using Fentaza.Dreamscapes.MatchThreeSignal;
using Fentaza.Dreamscapes.Audio;

/// <summary>
/// This class will manage play the tile sfx based on events from signal
/// </summary>
public class TileAudioEffectOnSpawnPlayer : IInitializable, IDisposable {

	#region Injects
	[Inject] MatchThreeAudioData _matchThreeAudioData;
	[Inject] TileSpawnedSignal _tileSpawnedSignal;
	#endregion

    public void Initialize()
    {
		_tileSpawnedSignal.Listen(HandleTileSpawn);
    }

    public void Dispose()
    {
		_tileSpawnedSignal.Unlisten(HandleTileSpawn);
    }

	private void HandleTileSpawn(Tile tile)
	{
		if (tile.entityBehaviourData != null) {
			// The entity data must be a TileData for this cast to succeed.
			TileData tileData = (TileData)tile.entityBehaviourData.entityData;
			PlayAudio(_matchThreeAudioData.GetAudioClipSpawnForTileData(tileData));
		}
    }

    #region PublicMethods
    public void PlayAudio(AudioClip clip)
	{
		if (clip == null) {
			return;
		}

		AudioControlManager.Instance.sfxManager.PlayTileDecorationEffect(clip, true, false);
	}
    #endregion
}
