/*
 * Timeline clip that creates a SpineSkeletonFlipBehaviour playable cloned from its serialized
 * template, so each playable starts with the template's flipX and flipY. It reports no clip
 * capabilities.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[System.Serializable]
public class SpineSkeletonFlipClip : PlayableAsset, ITimelineClipAsset {
	public SpineSkeletonFlipBehaviour template = new SpineSkeletonFlipBehaviour();
	public ClipCaps clipCaps { get { return ClipCaps.None; } }

	public override Playable CreatePlayable (PlayableGraph graph, GameObject owner) {
		var playable = ScriptPlayable<SpineSkeletonFlipBehaviour>.Create(graph, template);
		return playable;
	}
}
