/*
 * Timeline track bound to a SkeletonAnimation that holds SpineAnimationStateClip clips and mixes
 * its inputCount inputs through a SpineAnimationStateMixerBehaviour playable.
 */
using UnityEngine.Timeline;
using UnityEngine;
using UnityEngine.Playables;

namespace Spine.Unity.Playables {
	[TrackColor(0.9960785f, 0.2509804f, 0.003921569f)]
	[TrackClipType(typeof(SpineAnimationStateClip))]
	[TrackBindingType(typeof(SkeletonAnimation))]
	public class SpineAnimationStateTrack : TrackAsset {
		public override Playable CreateTrackMixer (PlayableGraph graph, GameObject go, int inputCount) {
			return ScriptPlayable<SpineAnimationStateMixerBehaviour>.Create(graph, inputCount);
		}
	}
}
