/*
 * Draws a jagged line that grows from a start point to a target over animationTime. Summon places
 * both ends at the start and runs a coroutine. Each frame, the coroutine moves the last vertex
 * along the straight path and redraws the inner vertices with random angular jitter. While
 * isAnimating is true, a second Summon is ignored; when the animation ends, finishAnimating
 * becomes true. The component also runs in edit mode.
 */
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class RainbowLine : MonoBehaviour
{
    public bool isAnimating { get; private set; }
    public bool finishAnimating { get; private set; }

    private LineRenderer _lineRenderer;
    private float currentTimer;

    private Vector3 startPos;
    private Vector3 targetPos;

    public float angleNoise = 15;
    public float animationTime = 0.3f;

    private void Awake()
    {
        _lineRenderer = GetComponent<LineRenderer>();
        isAnimating = false;
    }

    private void Start()
    {
        _lineRenderer.sortingLayerName = "Explosion";
        _lineRenderer.sortingOrder = 2;
    }

    public void Summon(Vector3 startPos, Vector3 targetPos)
    {
        // The renderer is hidden on every call, even a call that is ignored while animating; the
        // coroutine turns it back on.
        _lineRenderer.enabled = false;

        if (!isAnimating)
        {
            finishAnimating = false;
            isAnimating = true;

            _lineRenderer.SetPosition(0, startPos);
            _lineRenderer.SetPosition(_lineRenderer.positionCount - 1, startPos);

            StartCoroutine(Animating(startPos, targetPos));
        }
    }

    public void AnimateLine()
    {
        AnimateLine(targetPos);
    }

    public void AnimateLine(Vector3 currPos)
    {
        // The first and last vertices are skipped because they hold the start point and the moving
        // tip.
        for (int i = 1; i < _lineRenderer.positionCount - 1; i++)
        {
            // Each inner vertex gets a fresh random angle within ±angleNoise degrees on every
            // call, so the line flickers from frame to frame.
            float angle = Random.Range(-angleNoise, angleNoise) * Mathf.Deg2Rad;
            float cosAngle = Mathf.Cos(angle);
            float sinAngle = Mathf.Sin(angle);

            Vector3 vertStart = startPos + ((currPos - startPos).normalized * (i - 1) / _lineRenderer.positionCount);
            Vector3 vertEnd = (currPos - startPos).normalized * i / _lineRenderer.positionCount;

            Vector3 vertRot = Vector3.zero;
            // Standard 2D rotation of the step vector by the random angle; z stays zero.
            vertRot.x = vertEnd.x * cosAngle - vertEnd.y * sinAngle;
            vertRot.y = vertEnd.x * sinAngle + vertEnd.y * cosAngle;

            _lineRenderer.SetPosition(i, vertStart + vertRot);
        }
    }

    private IEnumerator Animating(Vector3 startPos, Vector3 targetPos)
    {
        this.startPos = startPos;
        this.targetPos = targetPos;

        _lineRenderer.enabled = true;
        currentTimer = 0;

        Vector3 currPos = Vector3.zero;
        // The test uses <=, so the last pass sees a timer just over 1. Vector3.Lerp clamps t, so
        // the tip still ends exactly on the target.
        while (currentTimer <= 1.0f)
        {
            currentTimer += Time.deltaTime / animationTime;
            currPos = Vector3.Lerp(startPos, targetPos, currentTimer);
            AnimateLine(currPos);

            _lineRenderer.SetPosition(_lineRenderer.positionCount - 1, currPos);
            yield return null;
        }

        isAnimating = false;
        finishAnimating = true;
    }
}
