/*
 * Slate clip that points a ProCamera2D camera at a target object for its duration, then hands the
 * camera back to a pan target. The target is the assigned object or, failing that, one found by
 * name at initialize or on enter. On exit the pan target object is first moved to the camera's
 * position and then made the camera target, so the view stays where the follow left it.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Slate;
using UnityEngine;

namespace Slate.ActionClips
{
    [Name("Camera Follow")]
    [Category("SOLLERIO")]
    [Attachable(typeof(IsometricCameraTrack))]
    public class CameraFollowClip : ActorActionClip<ProCamera2D>
    {
        [SerializeField] private GameObject TargetObject;
        [SerializeField]
		private string TargetObjectName = "Player";
        private string _previousTargetObject = "PC2DPanTarget";

        [SerializeField] private float _length = 1f;
        public override float length
        {
            get { return _length; }
            set { _length = value; }
        }

        protected override bool OnInitialize()
        {
            if (TargetObject == null) {
                if (TargetObjectName != null) {
                    TargetObject = GameObject.Find(TargetObjectName);
                } else {
                    Debug.LogWarning("Target object name not set, the target object may not be set.");
                }
            }
            return base.OnInitialize();
        }

        protected override void OnEnter()
        {
            if (TargetObject != null) {
				SetCameraTarget (TargetObject.transform);
            } else {
                TargetObject = GameObject.Find(TargetObjectName);
                if (TargetObject == null) {
					Debug.LogWarning ("[Camera Follow] Target object is not set!");
				} else {
					SetCameraTarget (TargetObject.transform);
				}
            }
            base.OnEnter();
        }

        protected override void OnExit()
        {
            if (TargetObject != null) {
				actor.RemoveCameraTarget(TargetObject.transform, 0f);
                // GameObject.Find only returns active objects, so an active object with this name
                // must exist when the clip exits.
                GameObject newObj = GameObject.Find(_previousTargetObject);
                newObj.transform.position = actor.transform.position;
                actor.AddCameraTarget(newObj.transform, 1f, 1f, 0f, new Vector2());
			} else {
				Debug.LogWarning ("[Camera Follow] Target object is not set!");
			}
            base.OnExit();
        }

        /// <summary>
        /// Clears every existing target first so the new one is the only thing followed.
        /// </summary>
        void SetCameraTarget (Transform target) {
            actor.RemoveAllCameraTargets(0f);
            actor.AddCameraTarget(target, 1f, 1f, 0f, new Vector2(0.5f, 0f));
        }
    }
}
