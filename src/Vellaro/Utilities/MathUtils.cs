using UnityEngine;

namespace Vellaro.Utilities
{
    public static class MathUtils
    {
        /// <summary>
        /// Direction from one point to another in degrees, counter-clockwise from +x: 0 right,
        /// 90 up, 180 left, -90 down.
        /// </summary>
        public static float AngleBetweenVector2(Vector2 from, Vector2 to)
        {
            Vector2 diff = to - from;
            return Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// A random int from min to max, both included.
        /// </summary>
        public static int RandomRange(int min, int max)
        {
            return Random.Range(min, max + 1);
        }
    }
}
