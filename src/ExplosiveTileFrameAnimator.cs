/*
 * Frame animator variant that drives the animator's "Match Idle" bool, which the base version
 * ignores.
 */
using UnityEngine;

public class ExplosiveTileFrameAnimator : TileFrameAnimator
{
    
    public override void SetMatchIdleAnimation(bool enabled) {
        if(_animator != null) {
            _animator.SetBool("Match Idle", enabled);
        }
    }

}
