/*
 * Base component exposing a skeleton and its data to playables. HandleEvents raises
 * AnimationEvents once per buffered event, in buffer order. It does nothing when the buffer is
 * null or there are no subscribers.
 */
using UnityEngine;

namespace Spine.Unity.Playables {
	public abstract class SpinePlayableHandleBase : MonoBehaviour {
		public abstract SkeletonData SkeletonData { get; }
		public abstract Skeleton Skeleton { get; }

		public event SpineEventDelegate AnimationEvents;

		public virtual void HandleEvents (ExposedList<Event> eventBuffer) {
			if (eventBuffer == null || this.AnimationEvents == null) return;
			for (int i = 0, n = eventBuffer.Count; i < n; i++) {
				this.AnimationEvents(eventBuffer.Items[i]);
			}
		}
	}
}
