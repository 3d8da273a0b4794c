/*
 * Slate clip that walks a pathfinding agent to TargetPosition when entered, optionally teleporting
 * it to StartPosition first. OnInitialize saves the agent's speed and scale, and OnExit restores
 * both, so speed and mirroring changes last only for the clip.
 */
namespace Slate.ActionClips
{
    using UniRx;
    using UnityEngine;

    [Name("MoveTo")]
    [Category("SOLLERIO")]
    [Description("This move actor to respective position using pathfinding")]
    [Attachable(typeof(PathfindingTrack))]
    public class MoveToTargetClip : ActorActionClip<PathfindingAgent>
    {
        [SerializeField, HideInInspector]
        private float moveLength = 1f;

        public bool OverrideStartPosition;
        public bool SetDefaultScale;
        public bool StopProcessingWhileEnd;
        public Vector3 StartPosition;
        public Vector3 TargetPosition;
        private float defaultSpeed;

        private TransformSpace ActorTransformSpace = TransformSpace.WorldSpace;

        private bool overrideActorSpeed = false;
        [SerializeField] private float moveSpeed = 2f;

        private Vector3 defaultScale;

        public override float length
        {
            get { return moveLength; }
            set { moveLength = value; }
        }

        public float MoveSpeed {
            get { return moveSpeed; }
        }

        /// <summary>
        /// Straight-line distance, not path length: a start of (0,0,0) and a target of (3,4,0) give
        /// 5.
        /// </summary>
        public float MoveDistance {
            get { return Vector3.Distance(OverrideStartPosition ? StartPosition : actor.transform.position, TargetPosition); }
        }

        public override TransformSpace defaultTransformSpace
        {
            get { return ActorTransformSpace; }
        }

        protected override bool OnInitialize()
        {
            defaultSpeed = actor.Speed;
            // Either pushes moveSpeed onto the agent or copies the agent's speed into moveSpeed,
            // so MoveSpeed reports the speed actually in use.
            if (overrideActorSpeed) {
                actor.Speed = moveSpeed;
            } else {
                moveSpeed = actor.Speed;
            }

            defaultScale = actor.transform.localScale;
            // Multiplying x and z by -1 mirrors the agent for the clip; the original scale was
            // saved just above.
            if (SetDefaultScale) {
                actor.transform.localScale = new Vector3(actor.transform.localScale.x * -1, actor.transform.localScale.y, actor.transform.localScale.z * -1);
            }
            return base.OnInitialize();
        }

        protected override void OnEnter()
        {
            if (OverrideStartPosition) {
                actor.TeleportTo(StartPosition);
            }
            if (Debug.isDebugBuild) {
                Debug.Log("Move actor to " + TargetPosition);
            }
            // Subscribe starts the movement, but its progress and completion aren't observed here.
            // The clip's length, not arrival, decides when OnExit runs.
            actor.MoveTo(TargetPosition).Subscribe();
        }

        protected override void OnExit()
        {
            actor.Speed = defaultSpeed;
            // Puts back the scale saved at initialize, which the saved scale below sets
            // again when SetDefaultScale is set.
            actor.transform.localScale = defaultScale;
            // StopProccess is called only when StopProcessingWhileEnd is set; otherwise the
            // movement started in OnEnter is left to the agent.
            if (StopProcessingWhileEnd)
            {
                actor.StopProccess();
            }
            if (SetDefaultScale) {
                actor.transform.localScale = defaultScale;
            }
        }
    }
}
