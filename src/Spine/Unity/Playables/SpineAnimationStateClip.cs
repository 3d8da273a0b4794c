/*
 * Timeline clip whose playable runs a SpineAnimationStateBehaviour cloned from the serialized
 * template, so each playable starts with the template's values. It reports no clip capabilities.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Spine.Unity.Playables {
	[System.Serializable]
	public class SpineAnimationStateClip : PlayableAsset, ITimelineClipAsset {
		public SpineAnimationStateBehaviour template = new SpineAnimationStateBehaviour();
		public ClipCaps clipCaps { get { return ClipCaps.None; } }

		public override Playable CreatePlayable (PlayableGraph graph, GameObject owner) {
			var playable = ScriptPlayable<SpineAnimationStateBehaviour>.Create(graph, template);
			var clone = playable.GetBehaviour();
			return playable;
		}
	}
}
