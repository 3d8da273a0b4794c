/*
 * Animator state behaviour that, on entering its state, plays a named Spine animation on the same
 * object's SkeletonAnimation with the set track, looping and speed.
 */
using Spine.Unity;
using UnityEngine;

public class SpineAnimationChanger : StateMachineBehaviour
{
    [SerializeField] public int trackIndex = 0;
    [SerializeField] public bool loop = false;

    [SerializeField] public string animationName = "Idle";
    [SerializeField] public int animationSpeed = 1;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SkeletonAnimation skeletonAnimation = animator.GetComponent<SkeletonAnimation>();
        // The integer speed becomes the track's timeScale, so 1 plays at normal speed and 2 at
        // double.
        skeletonAnimation.state.SetAnimation(trackIndex, animationName, loop).timeScale = animationSpeed;
    }
}
