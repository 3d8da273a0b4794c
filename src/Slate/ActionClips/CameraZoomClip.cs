/*
 * Slate clip that copies ZoomValue into a camera's orthographic size on each update. Because
 * ZoomValue is an animatable parameter, keyframing it across the clip's length produces a zoom.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Slate;
using UnityEngine;

namespace Slate.ActionClips {
    [Name("Camera Zoom")]
    [Category("SOLLERIO")]
    [Attachable(typeof(IsometricCameraTrack))]
    public class CameraZoomClip : ActorActionClip<Camera>
    {
        [AnimatableParameter()]
        public float ZoomValue;
            
        [SerializeField] private float _length = 1f;
        public override float length
        {
            get { return _length; }
            set { _length = value; }
        }
            
        protected override void OnUpdate(float time)
        {
            AnimateValue(time);
        }

        protected virtual void AnimateValue(float deltaTime)
        {
            actor.orthographicSize = ZoomValue;
        }
    }
}
