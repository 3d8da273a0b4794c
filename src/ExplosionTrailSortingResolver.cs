/*
 * Puts the required trail renderer on a sorting layer and order set in the inspector; these are
 * applied in Start, which runs after Awake has fetched the renderer.
 */
using UnityEngine;

[RequireComponent(typeof(TrailRenderer))]
public class ExplosionTrailSortingResolver : MonoBehaviour
{
    private TrailRenderer _trailRenderer;

    public int sortingIndex;
    public string sortingLayerName = "Explosion";

    private void Awake()
    {
        _trailRenderer = GetComponent<TrailRenderer>();
    }

    private void Start()
    {
        _trailRenderer.sortingLayerName = sortingLayerName;
        _trailRenderer.sortingOrder = sortingIndex;
    }
}
