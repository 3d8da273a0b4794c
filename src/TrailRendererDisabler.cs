/*
 * Ties the assigned trail renderer to this object's active state. When the object is disabled, the
 * trail's points are cleared, so re-enabling it does not show the old trail.
 */
using UnityEngine;

public class TrailRendererDisabler : MonoBehaviour
{
    public TrailRenderer trailRenderer;

    private void OnEnable()
    {
        SetTrailRendererActive(true);
    }

    private void OnDisable()
    {
        SetTrailRendererActive(false);
    }

    private void SetTrailRendererActive(bool active)
    {
        if (trailRenderer != null)
        {
            if (active == false)
            {
                trailRenderer.Clear();
            }

            trailRenderer.enabled = active;
        }
    }
}
