/*
 * Eases this object each LateUpdate toward a point held at a fixed offset from a target, and can
 * flip its X scale to face that point.
 */
using AdvancedInspector;
using DG.Tweening;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
    public class FollowTarget2D : MonoBehaviour
    {
        public Transform Target;
        public float Distance = 3f;
        public float Speed = 5f;
        public float Height;
        public bool RotateTowardsTarget;
        [Inspect("IsRotateTowardsTarget")]
        public bool RotateOnly;

        void LateUpdate()
        {
            if (Target == null)
            {
                return;
            }

            // The point is computed in the target's local space: Distance behind it and Height
            // above it.
            Vector3 targetPosition = Target.TransformPoint(0f, Height, -Distance);
            // Position moves unless RotateTowardsTarget and RotateOnly are both on.
            if (!RotateTowardsTarget || !RotateOnly)
            {
                // Lerping by deltaTime times Speed closes a share of the gap each frame. At Speed
                // 5 and 60 fps, the object moves about 8 percent of the remaining distance per
                // frame.
                transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * Speed);
            }

            if (RotateTowardsTarget)
            {
                if (targetPosition.x >= transform.position.x)
                {
                    // A zero-duration tween sets the X scale outright: -1 when the point is to the
                    // right or level, and 1 otherwise.
                    transform.DOScaleX(-1, 0).Play();
                }
                else
                {
                    transform.DOScaleX(1, 0).Play();
                }
            }
        }

        /// <summary>
        /// This method is named by the Inspect attribute on RotateOnly.
        /// </summary>
        private bool IsRotateTowardsTarget()
        {
            return RotateTowardsTarget;
        }
    }
}
