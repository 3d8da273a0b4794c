/*
 * Picks a Spine animation and a horizontal mirror for a character facing a given Direction. The
 * base class caches the SkeletonAnimation and the starting local scale. The two subclasses build
 * the name from a walk_ or idle_ prefix chosen by IsWalking plus a facing suffix. They mirror by
 * negating the cached X scale, so one clip serves both left and right. IsWalking must be set
 * before SetAnimationDirection, because the prefix is read there.
 */
using AdvancedInspector;
using Vellaro.Extension;
using Spine.Unity;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
    [RequireComponent(typeof(SkeletonAnimation))]
    public class CharacterAnimator : MonoBehaviour
    {
        [ReadOnly, Inspect]
        public bool IsWalking { get; set; }

        /// <summary>
        /// Captured in Awake. Every mirror is computed from this value, so repeated calls never
        /// flip the scale twice.
        /// </summary>
        protected Vector3 baseLocalScale;

        protected SkeletonAnimation skeletonAnimation;

        public SkeletonAnimation SkeletonAnimation
        {
            get
            {
                // Fetched on demand, so the property still works if it is read before Awake.
                if (skeletonAnimation == null)
                {
                    skeletonAnimation = GetComponent<SkeletonAnimation>();
                }

                return skeletonAnimation;
            }
        }

        /// <summary>
        /// The base version does nothing; the subclasses supply the direction mapping.
        /// </summary>
        public virtual void SetAnimationDirection(Direction direction)
        {
        }

        protected virtual void Awake()
        {
            baseLocalScale = transform.localScale;
            skeletonAnimation = GetComponent<SkeletonAnimation>();
        }
    }

    public class CharacterAnimatorEightDirection : CharacterAnimator
    {
        public override void SetAnimationDirection(Direction direction)
        {
            // Example: walking toward NorthEast gives walk_diagonal_back with the X scale negated.
            string animationName = IsWalking ? "walk_" : "idle_";

            switch (direction)
            {
                case Direction.East:
                    animationName += "side";
                    transform.localScale = baseLocalScale.WithX(-1 * baseLocalScale.x);
                    break;
                case Direction.South:
                    animationName += "front";
                    transform.localScale = baseLocalScale;
                    break;
                case Direction.West:
                    animationName += "side";
                    transform.localScale = baseLocalScale;
                    break;
                case Direction.North:
                    animationName += "back";
                    transform.localScale = baseLocalScale;
                    break;
                case Direction.SouthWest:
                    animationName += "diagonal_front";
                    transform.localScale = baseLocalScale;
                    break;
                case Direction.SouthEast:
                    animationName += "diagonal_front";
                    transform.localScale = baseLocalScale.WithX(-1 * baseLocalScale.x);
                    break;
                case Direction.NorthWest:
                    animationName += "diagonal_back";
                    transform.localScale = baseLocalScale;
                    break;
                case Direction.NorthEast:
                    animationName += "diagonal_back";
                    transform.localScale = baseLocalScale.WithX(-1 * baseLocalScale.x);
                    break;
            }


            // If the direction matches no case, the scale is left as it is and only the prefix is
            // assigned.
            SkeletonAnimation.AnimationName = animationName;
        }
    }

    public class CharacterAnimatorFourDirection : CharacterAnimator
    {
        public override void SetAnimationDirection(Direction direction)
        {
            // Only four facings exist here. East and North use back, South and West use front, and
            // East and South are the mirrored ones. Idle facing South gives idle_front with X
            // negated.
            string animationName = IsWalking ? "walk_" : "idle_";

            switch (direction)
            {
                case Direction.East:
                    animationName += "back";

                    transform.localScale = baseLocalScale.WithX(-1 * baseLocalScale.x);
                    break;
                case Direction.South:
                    animationName += "front";
                    transform.localScale = baseLocalScale.WithX(-1 * baseLocalScale.x);
                    break;
                case Direction.West:
                    animationName += "front";
                    transform.localScale = baseLocalScale;
                    break;
                case Direction.North:
                    animationName += "back";
                    transform.localScale = baseLocalScale;
                    break;
            }

            SkeletonAnimation.AnimationName = animationName;
        }
    }

}
