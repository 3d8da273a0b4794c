/*
 * Turns the angle from one 2D point to another into a compass Direction, keeping the last result
 * unless the angle has moved far enough. Both methods normalise the angle into 0 to 360 and share
 * currentRotation and direction. They return the previous direction when the new angle is within
 * 30 degrees of the last accepted one. The eight-way version also logs its inputs and result.
 */
using Vellaro.Utilities;
using System.Text;
using UnityEngine;

namespace Fentaza.Dreamscapes.Environment
{
    public class SimpleAgentDirection
    {
        /// <summary>
        /// The last accepted angle. It starts at 0, which matches the initial East.
        /// </summary>
        private float currentRotation;

        private Direction direction = Direction.East;
        public Direction Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public Direction GetFourWayDirection(Vector2 from, Vector2 target)
        {
            float rotation = MathUtils.AngleBetweenVector2(from, target);

            // The % operator keeps the sign, so -90 stays -90 here and then becomes 270.
            rotation %= 360;
            if (rotation < 0)
                rotation += 360;

            // Example: after an accepted 100, a new angle of 120 differs by 20 and returns the
            // earlier North. An angle of 140 is accepted and gives West.
            if (Mathf.Abs(currentRotation - rotation) < 30f)
            {
                return Direction;
            }

            currentRotation = rotation;

            // Four sectors, each 90 degrees wide and centred on an axis: 0 is East, 90 North, 180
            // West and 270 South.
            if (currentRotation < 45f || (currentRotation >= 315 && (currentRotation < 360)))
            {
                direction = Direction.East;
            }

            if (currentRotation >= 45f && currentRotation < 135f)
            {
                direction = Direction.North;
            }

            if (currentRotation >= 135f && currentRotation < 225f)
            {
                direction = Direction.West;
            }

            if (currentRotation >= 225f && currentRotation < 315f)
            {
                direction = Direction.South;
            }

            return direction;
        }

        public Direction GetEightWayDirection(Vector2 from, Vector2 target)
        {
            float rotation = MathUtils.AngleBetweenVector2(from, target);

            rotation %= 360;
            if (rotation < 0)
                rotation += 360;

            if (Mathf.Abs(currentRotation - rotation) < 30f)
            {
                return Direction;
            }

            currentRotation = rotation;

            // Eight sectors, each 45 degrees wide and centred every 45 degrees, so 30 falls in
            // NorthEast and 350 in East.
            if (currentRotation >= 337.5f || currentRotation < 22.5f)
            {
                direction = Direction.East;
            }

            if (currentRotation >= 22.5f && currentRotation < 67.5f)
            {
                direction = Direction.NorthEast;
            }

            if (currentRotation >= 67.5f && currentRotation < 112.5f)
            {
                direction = Direction.North;
            }

            if (currentRotation >= 112.5f && currentRotation < 157.5f)
            {
                direction = Direction.NorthWest;
            }

            if (currentRotation >= 157.5f && currentRotation < 202.5f)
            {
                direction = Direction.West;
            }

            if (currentRotation >= 202.5f && currentRotation < 247.5f)
            {
                direction = Direction.SouthWest;
            }

            if (currentRotation >= 247.5f && currentRotation < 292.5f)
            {
                direction = Direction.South;
            }

            if (currentRotation >= 292.5f && currentRotation < 337.5f)
            {
                direction = Direction.SouthEast;
            }
            // Logs only when a new angle is accepted; the early return skips the log.
            StringBuilder str = new StringBuilder();
            str.AppendLine($"From: {from}");
            str.AppendLine($"To: {target}");
            str.AppendLine($"Angle: {rotation}");
            str.AppendLine($"Direction: {direction}");
            Debug.Log(str.ToString());

            return direction;
        }
    }

}
