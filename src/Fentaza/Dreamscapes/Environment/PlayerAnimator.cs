/*
 * Drives a player built from two child Animators, one for front-facing poses and one for
 * back-facing poses. SetAnimationDirection swaps which one is active and sets the X scale to 1 or
 * -1. IsWalking writes the same flag to whichever Animator is current and is reapplied after every
 * swap.
 */
using AdvancedInspector;
using Vellaro.Extension;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
    public class PlayerAnimator : MonoBehaviour
    {
        private const string KeyAnimatorIsWalking = "IsWalking";

        private Animator animator;

        public Animator Animator
        {
            get
            {
                if (animator == null)
                {
                    // Falls back to the first Animator among the children until SetAnimator
                    // assigns one.
                    animator = GetComponentInChildren<Animator>();
                }

                return animator;
            }

            private set
            {
                animator = value;
            }
        }

        [SerializeField]
        private Animator animatorFront;

        [SerializeField]
        private Animator animatorBack;

        private bool isWalking;

        public bool IsWalking
        {
            get
            {
                return isWalking;
            }

            set
            {
                Animator.SetBool(KeyAnimatorIsWalking, value);

                isWalking = value;
            }
        }

        public void SetAnimationDirection(Direction direction)
        {
            switch (direction)
            {
                // East uses the back set mirrored and South the front set mirrored; West and North
                // are unmirrored.
                case Direction.East:
                    SetAnimator(animatorBack);
                    // The X scale is set to -1 or 1 outright, not relative to its previous value.
                    transform.localScale = transform.localScale.WithX(-1);

                    break;
                case Direction.South:
                    SetAnimator(animatorFront);
                    transform.localScale = transform.localScale.WithX(-1);
                    break;
                case Direction.West:
                    SetAnimator(animatorFront);
                    transform.localScale = transform.localScale.WithX(1);
                    break;
                case Direction.North:
                    SetAnimator(animatorBack);
                    transform.localScale = transform.localScale.WithX(1);
                    break;
            }
        }

        private void SetAnimator(Animator anim)
        {
            if (Animator == anim)
            {
                return;
            }

            // The old object is deactivated before the new one is activated, so only one pose
            // shows at a time.
            Animator.gameObject.SetActive(false);
            Animator = anim;
            Animator.gameObject.SetActive(true);
            // The newly active Animator keeps its own parameters, so the stored walking flag is
            // copied over.
            Animator.SetBool(KeyAnimatorIsWalking, isWalking);
        }
    }
}
