/*
 * Plays a short bounce on a transform. Each call starts its own coroutine, which grows and shrinks
 * the uniform scale along half a sine wave over the duration and then sets it back to exactly one.
 */
using UnityEngine;
using System.Collections;

public class DecorationTweener : MonoBehaviour
{
    [SerializeField]
    private Transform target;

    [SerializeField]
    private float animationDuration = 0.2f;

    void Awake()
    {
        if (target == null)
            target = transform;
    }

    public void TweenScale()
    {
        StartCoroutine(Co_AnimateScale(animationDuration));
    }

    public void TweenScale(float duration)
    {
        StartCoroutine(Co_AnimateScale(duration));
    }

    IEnumerator Co_AnimateScale(float duration)
    {
        float timeAtStart = Time.time;

        // If the duration is zero or negative, the loop never runs, so the division below never
        // happens and the scale just resets to one.
        while (Time.time < timeAtStart + duration)
        {
            float progress = (Time.time - timeAtStart) / duration;

            // At progress 0.5, sin(0.5π) is 1, which gives scale 1.2. At progress 0 and 1 the
            // scale is 1.
            float scaleFactor = 1f + Mathf.Sin(progress * Mathf.PI) * 0.2f;
            target.localScale = Vector3.one * scaleFactor;

            yield return null;
        }

        target.localScale = Vector3.one;
    }
}
