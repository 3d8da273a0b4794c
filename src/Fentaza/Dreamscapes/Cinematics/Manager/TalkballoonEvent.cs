/*
 * Static relay for locating talk-balloon targets. Fire_OnTargetSet broadcasts a target id, and a
 * listener whose id matches answers through Fire_OnTargetSetTransform with its transform and a
 * vertical offset. Each Fire method does nothing when no handler is subscribed.
 */
using UnityEngine;
using Slate;

namespace Fentaza.Dreamscapes.Cinematics.Manager
{
	public static class TalkballoonEvent
	{

		public static event OnTargetSet OnTargetSet_Event;
		public static void Fire_OnTargetSet(string targetId) {
			if (OnTargetSet_Event != null) {
				OnTargetSet_Event(targetId);
			}
		}

		public static event OnTargetSetTransform OnTargetSetTransform_Event;
		public static void Fire_OnTargetSetTransform(Transform targetTransform, float offsetY) {
			if (OnTargetSetTransform_Event != null) {
				OnTargetSetTransform_Event(targetTransform, offsetY);
			}
		}


		public delegate void OnTargetSet(string targetId);
		public delegate void OnTargetSetTransform(Transform targetTransform, float offsetY);
	}
}
