/*
 * Keeps the 2D camera's view from crossing colliders on ColliderLayer by adjusting each position
 * ProCamera2D proposes. Awake registers it as a position overrider. OverridePosition builds four
 * edge midpoints and four corners of the screen rectangle around the proposed position, all at z =
 * 0. It then casts a 3D physics ray from the center toward each point and pulls the center back by
 * any hit. If the moved center is then blocked from the current camera position, the camera stays
 * where it is.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class ProCamera2DGeometryColliderPositionOverrider : BasePC2D, IPositionOverrider
{
    public LayerMask ColliderLayer;
    Vector3 BottomLeft;
    Vector3 TopLeft;
    Vector3 BottomRight;
    Vector3 TopRight;
    Vector3 Top;
    Vector3 Right;
    Vector3 Bottom;
    Vector3 Left;
    Vector2 CameraSize;
    /// <summary>
    /// Shared scratch hit result, overwritten by every raycast in this class.
    /// </summary>
    RaycastHit raycastHit;

    /// <summary>
    /// Order value reported to ProCamera2D through POOrder. It starts at 1000 and can be changed
    /// through the setter.
    /// </summary>
    int _PMOrder = 1000;

    public int POOrder
    {
        get { return _PMOrder; }
        set { _PMOrder = value; }
    }

    void Awake()
    {
        ProCamera2D.AddPositionOverrider(this);
    }

    public Vector3 OverridePosition(float deltaTime, Vector3 originalPosition)
    {
        if (enabled)
        {
            CameraSize = ProCamera2D.ScreenSizeInWorldCoordinates;

            // These Vector3 constructors take only x and y, so every probe point has z = 0, on the
            // same plane as contactPoint3D.
            Top = new Vector3(originalPosition.x, originalPosition.y + CameraSize.y / 2);
            Bottom = new Vector3(originalPosition.x, originalPosition.y - CameraSize.y / 2);
            Left = new Vector3(originalPosition.x - CameraSize.x / 2, originalPosition.y);
            Right = new Vector3(originalPosition.x + CameraSize.x / 2, originalPosition.y);

            TopRight = new Vector3(originalPosition.x + CameraSize.x / 2, originalPosition.y + CameraSize.y / 2);
            TopLeft = new Vector3(originalPosition.x - CameraSize.x / 2, originalPosition.y + CameraSize.y / 2);
            BottomLeft = new Vector3(originalPosition.x - CameraSize.x / 2, originalPosition.y - CameraSize.y / 2);
            BottomRight = new Vector3(originalPosition.x + CameraSize.x / 2, originalPosition.y - CameraSize.y / 2);

            var contactPoint3D = new Vector3(originalPosition.x, originalPosition.y, 0);
            var deltaPosition = Vector3.zero;

            // The order matters: each probe starts from the center as already shifted by earlier
            // hits, so a correction from the top edge moves where the bottom probe begins.
            ModifyDeltaPositionOnRaycastHit(contactPoint3D, Top, ref deltaPosition);
            ModifyDeltaPositionOnRaycastHit(contactPoint3D, Bottom, ref deltaPosition);
            ModifyDeltaPositionOnRaycastHit(contactPoint3D, Left, ref deltaPosition);
            ModifyDeltaPositionOnRaycastHit(contactPoint3D, Right, ref deltaPosition);

            ModifyDeltaPositionOnRaycastHit(contactPoint3D, TopRight, ref deltaPosition);
            ModifyDeltaPositionOnRaycastHit(contactPoint3D, TopLeft, ref deltaPosition);
            ModifyDeltaPositionOnRaycastHit(contactPoint3D, BottomLeft, ref deltaPosition);
            ModifyDeltaPositionOnRaycastHit(contactPoint3D, BottomRight, ref deltaPosition);

            // Final check: if a ray from the current camera position to the adjusted target is
            // blocked, the camera keeps its current position for this frame.
            return ((IsCameraCenterClipping(originalPosition + deltaPosition)) ? ProCamera2D.transform.position : originalPosition + deltaPosition);
        }
        return originalPosition;
    }

    bool IsCameraCenterClipping(Vector3 moveTarget)
    {
        bool isClipping = false;

        var mainCamPos = ProCamera2D.transform.position;
        // The z value is flattened to 0 so this ray lies in the same plane as the edge probes.
        mainCamPos = new Vector3(mainCamPos.x, mainCamPos.y, 0);
        var direction3D = new Vector3(moveTarget.x - mainCamPos.x, moveTarget.y - mainCamPos.y).normalized;

        // Vector2.Distance ignores z, which matches the flattened ray.
        var distance = Vector2.Distance(moveTarget, mainCamPos);

        if (Physics.Raycast(mainCamPos, direction3D, out raycastHit, distance, ColliderLayer))
            isClipping = true;

        return isClipping;
    }

    /// <summary>
    /// Casts from origin toward target, both shifted by the correction so far. On a hit it moves
    /// the correction back along the ray by the distance from the hit to the target, so that edge
    /// ends up at the collider.
    /// </summary>
    void ModifyDeltaPositionOnRaycastHit(Vector3 origin, Vector3 target, ref Vector3 deltaPosition)
    {
        origin += deltaPosition;
        target += deltaPosition;

        var direction3D = new Vector3(target.x - origin.x, target.y - origin.y).normalized;

        var distance = Vector2.Distance(target, origin);

        if (Physics.Raycast(origin, direction3D, out raycastHit, distance, ColliderLayer))
        {
            var hitDistance = Vector3.Distance(raycastHit.point, target);
            // Example: with a screen height of 10 and a center at (0,0), Top is (0,5). A wall hit
            // at (0,3) is 2 from Top, so the correction becomes (0,-2).
            deltaPosition += direction3D * -hitDistance;
        }
    }
}
