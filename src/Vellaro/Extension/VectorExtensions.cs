/*
 * Vector3 and Vector2 are structs, so each method builds a new value and the caller's vector is
 * left unchanged.
 */
using UnityEngine;

namespace Vellaro.Extension
{
    /// <summary>
    /// Copies of a vector with one component changed: With sets it, By adds to it.
    /// </summary>
    public static class VectorExtensions
    {
        public static Vector3 WithX(this Vector3 v, float x)
        {
            return new Vector3(x, v.y, v.z);
        }

        public static Vector3 WithY(this Vector3 v, float y)
        {
            return new Vector3(v.x, y, v.z);
        }

        public static Vector3 WithZ(this Vector3 v, float z)
        {
            return new Vector3(v.x, v.y, z);
        }

        /// <summary>
        /// ByX adds to x, so (1, 2, 3).ByX(-2) gives (-1, 2, 3).
        /// </summary>
        public static Vector3 ByX(this Vector3 v, float x)
        {
            return new Vector3(v.x + x, v.y, v.z);
        }

        public static Vector3 ByY(this Vector3 v, float y)
        {
            return new Vector3(v.x, v.y + y, v.z);
        }

        /// <summary>
        /// A Vector2 overload, so ByY reads the same for 2D positions.
        /// </summary>
        public static Vector2 ByY(this Vector2 v, float y)
        {
            return new Vector2(v.x, v.y + y);
        }
    }
}
