/*
 * Moves this object, and with it its trail, from a start point to a target along an arc over
 * animationTime. isAnimating blocks overlapping calls, and finishAnimating becomes true at the
 * end.
 */
using System.Collections;
using UnityEngine;

public class RainbowTrailEffect : MonoBehaviour
{
    public bool isAnimating { get; private set; }
    public bool finishAnimating { get; private set; }

    private float currentTimer;
    public TrailRenderer _trailRenderer;
    public bool hasChanged;

    public float parabolicOffset = 1.0f;
    public float animationTime = 1.0f;

    private void Awake()
    {
        isAnimating = false;
    }

    private void Start()
    {
        _trailRenderer.sortingLayerName = "Explosion";
        _trailRenderer.sortingOrder = 2;
    }

    public void Summon(Vector3 startPos, Vector3 targetPos)
    {
        if (!isAnimating)
        {
            finishAnimating = false;
            isAnimating = true;

            StartCoroutine(Animating(startPos, targetPos));
        }
    }

    private IEnumerator Animating(Vector3 startPos, Vector3 targetPos)
    {
        currentTimer = 0;
        Vector3 currPos = Vector3.zero;

        // Crossing the travel direction with Vector3.back gives an in-plane perpendicular for the
        // arc to bulge toward; z is zeroed to keep the arc flat.
        Vector3 perpendicularDirection = Vector3.Cross((targetPos - startPos).normalized, Vector3.back);
        perpendicularDirection.z = 0;

        while (currentTimer <= 1.0f)
        {
            currentTimer += Time.deltaTime / animationTime;

            // sin(π·t) is zero at both ends and equals parabolicOffset at t=0.5, so the arc leaves
            // and rejoins the straight path at the endpoints.
            float height = Mathf.Sin(Mathf.PI * currentTimer) * parabolicOffset;
            currPos = Vector3.Lerp(startPos, targetPos, currentTimer) + (perpendicularDirection * height);

            transform.position = currPos;
            yield return null;
        }

        currPos = Vector3.Lerp(startPos, targetPos, 1.0f);

        isAnimating = false;
        finishAnimating = true;
    }
}
