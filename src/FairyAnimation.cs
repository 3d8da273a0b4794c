/*
 * Eases this object toward each target that PathSeeker announces, moving it a fraction of the
 * remaining distance per announcement.
 */
using UnityEngine;
using Zenject;

[RequireComponent(typeof(PathSeeker))]
public class FairyAnimation : MonoBehaviour
{
    private PathSeeker _pathSeeker;
    public float Speed = 5.0f;
    public bool RotateTowardsTarget;
    public bool RotateOnly;

    private Transform thisTransform;

    private void Awake()
    {
        thisTransform = GetComponent<Transform>();
        _pathSeeker = GetComponent<PathSeeker>();
    }

    private void OnEnable()
    {
        _pathSeeker.OnNextPathUpdated += PathSeekerOnOnNextPathUpdated;
    }

    private void OnDisable()
    {
        _pathSeeker.OnNextPathUpdated -= PathSeekerOnOnNextPathUpdated;
    }

    private void PathSeekerOnOnNextPathUpdated(Vector3 nextpath)
    {
        // Position moves unless RotateTowardsTarget and RotateOnly are both on.
        if (!RotateTowardsTarget || !RotateOnly)
        {
            // Lerp is clamped, so with deltaTime 0.02 and Speed 5 the step is 0.1 of the gap; once
            // deltaTime times Speed reaches 1 it lands on the target.
            thisTransform.position = Vector3.Lerp(thisTransform.position, nextpath, Time.deltaTime * Speed);
        }
    }
}
