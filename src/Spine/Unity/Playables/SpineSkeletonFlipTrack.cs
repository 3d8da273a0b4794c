/*
 * Timeline track bound to a SpinePlayableHandleBase that accepts SpineSkeletonFlipClip clips and
 * mixes them through a SpineSkeletonFlipMixerBehaviour playable. GatherProperties only defers to
 * the base track and registers nothing extra.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Spine.Unity.Playables {
	[TrackColor(0.855f, 0.8623f, 0.870f)]
	[TrackClipType(typeof(SpineSkeletonFlipClip))]
	[TrackBindingType(typeof(SpinePlayableHandleBase))]
	public class SpineSkeletonFlipTrack : TrackAsset {
		public override Playable CreateTrackMixer (PlayableGraph graph, GameObject go, int inputCount) {
			return ScriptPlayable<SpineSkeletonFlipMixerBehaviour>.Create(graph, inputCount);
		}

		public override void GatherProperties (PlayableDirector director, IPropertyCollector driver) {
			base.GatherProperties(director, driver);
		}
	}
}
