/*
 * Every frame, also in edit mode, places this object at the center of the assigned camera's view;
 * nothing moves while no camera is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AdjustPositionToCenterCamera : MonoBehaviour
{

    public Camera camera;

    private Vector3 centerViewportPosition;

    private void Awake()
    {
        // A viewport z of 0.5 puts the point half a world unit in front of the camera.
        centerViewportPosition = Vector3.one * 0.5f;
    }

    private void Update()
    {
        UpdatePosition();
    }

    private void UpdatePosition()
    {
        if (this.camera != null)
        {
            transform.position = camera.ViewportToWorldPoint(centerViewportPosition);
        }
    }
}
