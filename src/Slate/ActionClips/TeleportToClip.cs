/*
 * Slate clip that, on enter, places a pathfinding agent at TargetPosition at once. It then raises
 * the teleport-complete event with targetDirection, which is east unless set.
 */
namespace Slate.ActionClips
{
	using Fentaza.Dreamscapes;
    using Fentaza.Dreamscapes.Cinematics.Manager;
    using UnityEngine;

    [Name("Teleport To Target Position")]
    [Category("SOLLERIO")]
    [Description("This teleport actor to respective position")]
    [Attachable(typeof(PathfindingTrack))]
    public class TeleportToClip : ActorActionClip<PathfindingAgent>
    {
        public Vector3 TargetPosition;

		private TransformSpace ActorTransformSpace = TransformSpace.WorldSpace;
		[SerializeField] private Direction targetDirection = Direction.East;

        protected override void OnEnter() {
            actor.TeleportTo(TargetPosition);

			TeleportCutsceneEvent.TeleportPlayerComplete(targetDirection);

            base.OnEnter();
        }
    }
}
