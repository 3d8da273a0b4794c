/*
 * Each frame, checks for the Return key and, when it is pressed, sets the configured Spine
 * animation on track 1 of the SkeletonGraphic, looping if isLoop is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class PlaySpineGraphicsAnimationSamples : MonoBehaviour
{
    [SerializeField]
    private SkeletonGraphic spineGraphic;

    [SpineAnimation]
    [SerializeField]
    string skeletonAnimation;
    [SerializeField]
    private bool isLoop;

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            Debug.Log("Call animation");
            spineGraphic.AnimationState.SetAnimation(1, skeletonAnimation, isLoop);
        }
    }
}
