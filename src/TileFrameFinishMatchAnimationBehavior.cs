/*
 * When the animator state carrying this behaviour exits, calls Disappear on the object's
 * TileFrameAnimator, completing the match started by Match.
 */
using UnityEngine;

public class TileFrameFinishMatchAnimationBehavior : StateMachineBehaviour {
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        TileFrameAnimator frameAnimator = animator.GetComponent<TileFrameAnimator>();

        frameAnimator.Disappear();
        
    }

}
