/*
 * Slate clip that eases a transform, here the camera's pan object, from a start point to an end
 * point over the clip's length, holding z at -100. On exit it leaves both this transform and the
 * PC2DPanTarget object at the end point.
 */
using Slate;
using UnityEngine;

namespace Slate.ActionClips {
    [Name("Camera Movement")]
    [Category("SOLLERIO")]
    [Attachable(typeof(IsometricCameraTrack))]
    public class CameraMovementClip : ActorActionClip<Transform>
    {
        public bool OverridePosition;
		[SerializeField] private Vector3 StartPosition;
        [SerializeField] private Vector3 EndPosition;

        [SerializeField] private float _length = 1f;
        public override float length
        {
            get { return _length; }
            set { _length = value; }
        }

        public EaseType interpolation = EaseType.QuadraticInOut;

        private string _previousTargetObject = "PC2DPanTarget";
        
        protected override void OnUpdate(float time)
        {
            AnimateValue(time);
            base.OnUpdate(time);
        }

        protected virtual void AnimateValue(float deltaTime)
        {
            //This is to adjust the z-position for camera only since we actually moving the pan not the actual camera
            EndPosition = new Vector3(EndPosition.x, EndPosition.y, -100f);
            var endTarget = TransformPosition(EndPosition, TransformSpace.WorldSpace);
            // A zero length would divide by zero below, so the transform jumps straight to the
            // end.
            if (length == 0)
            {
                actor.position = endTarget;
                return;
            }
            //This is to adjust the z-position for camera only since we actually moving the pan not the actual camera
            StartPosition = new Vector3(StartPosition.x, StartPosition.y, -100f);
            // The ease fraction is clip time over length; for example, time 1 of length 2 gives
            // 0.5. Without OverridePosition the start is the current position, read each frame, so
            // every update eases on from where the last one left off.
            actor.transform.position = Easing.Ease(interpolation, OverridePosition == true ? StartPosition : actor.transform.position, endTarget, deltaTime / length);
        }

        protected override void OnEnter()
        {
            if (OverridePosition == true) {
				actor.transform.position = new Vector3(StartPosition.x, StartPosition.y, -100f);
			}
            base.OnEnter();
        }

        protected override void OnExit()
        {
            GameObject newObj = GameObject.Find(_previousTargetObject);
            newObj.transform.position = EndPosition;
			actor.transform.position = new Vector3(EndPosition.x, EndPosition.y, -100f);
			base.OnExit();
        }
    }
}
