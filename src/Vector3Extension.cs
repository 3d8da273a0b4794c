using UnityEngine;
using UnityEngine.UI;

public static class Vector3Extension
{
    /// <summary>
    /// Determine whether a Vector3 is between two other Vector3s.
    /// </summary>
    /// <param name="v">The vector3 that might be between the two vectors</param>
    /// <param name="vMin">The first of the vector3s that creates the range</param>
    /// <param name="vMax">The second of the vector3s that creates the range</param>
    /// <param name="includeZ">Whether to compare the Z vectors as well</param>
    /// <returns>True if the passed Vector3 is within the range of the other vectors, false otherwise.</returns>
    public static bool IsBetween(this Vector3 v, Vector3 vMin, Vector3 vMax, bool includeZ = false)
    {
        // Bounds are inclusive and each axis is checked on its own. If vMin exceeds vMax on any
        // checked axis, the result is always false. Z is ignored unless includeZ is true.
        var result = v.x >= vMin.x && v.x <= vMax.x &&
                     v.y >= vMin.y && v.y <= vMax.y;
        if (includeZ)
        {
            result = result && v.z >= vMin.z && v.z <= vMax.z;
        }
        return result;
    }
}
