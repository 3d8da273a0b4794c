using UnityEngine;

public static class AnimatorExtensions {

    /// <summary>
    /// True once the base layer is in the named state and has played it to its end.
    /// </summary>
    public static bool CheckAnimatorStateIsCompleted(this Animator animator, string stateName)
    {
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        return stateInfo.IsName(stateName) && stateInfo.normalizedTime >= 1f;
    }

}
