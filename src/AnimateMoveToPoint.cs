using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves between two points along a curve. A loopCount of 0 plays once, N plays N+1 times, and a
/// negative value loops forever.
/// </summary>
public class AnimateMoveToPoint : MonoBehaviour
{

    private Vector3 originPosition;
    private Vector3 targetPosition;
    private const float maxTimer = 1;

    public int loopCount = 0;
    public float animationTime = 1f;
    public AnimationCurve animationCurve;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(CoroutineMoving());
    }

    /// <summary>
    /// Sets positions of two objects and add offsets to them
    /// </summary>
    /// <param name="origin"> The first object's position</param>
    /// <param name="target"> The second object's position</param>
    /// <param name="originOffset"> The first object's offset</param>
    /// <param name="targetOffset"> The second object's offset</param>
    public void SetPositions(Vector3 origin, Vector3 target, Vector3 originOffset, Vector3 targetOffset)
    {
        originPosition = origin + originOffset;
        targetPosition = target + targetOffset;
    }

    private IEnumerator CoroutineMoving()
    {
        float timer = 0;
        float animationValue = 0;

        int currLoop = 0;

        while (true)
        {
            if (timer >= maxTimer)
            {
                timer = 0;
                if (loopCount >= 0)
                {
                    ++currLoop;
                    if (currLoop > loopCount)
                    {
                        //break the loop after we finish the final round
                        break;
                    }
                }
            }

            // Normalizes time to 0..1. With animationTime 2, each second advances the timer by
            // 0.5.
            timer += (Time.deltaTime / animationTime);

            // Ensure timer is capped
            if (timer > maxTimer)
            {
                timer = maxTimer;
            }

            animationValue = animationCurve.Evaluate(timer);

            // Ensure animation curve value doesn't go beyond 1
            if (animationValue > 1.0f)
            {
                animationValue = 1.0f;
            }

            this.transform.position = Vector3.Lerp(originPosition, targetPosition, animationValue);

            yield return null;
        }
    }
}
