using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Helpers
{
    /// <summary>
    /// Plane geometry for the mesh builders.
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// The point of the (infinite) line whose x is the given value. A line parallel to the
        /// y axis has no such single point and gives its start.
        /// </summary>
        public static Vector2 GetLineIntersectionWithX(Line line, float x)
        {
            Vector2 direction = line.Direction;
            if (Mathf.Approximately(direction.x, 0f))
            {
                return line.Start;
            }

            float t = (x - line.Start.x) / direction.x;
            return new Vector2(x, line.Start.y + direction.y * t);
        }

        /// <summary>
        /// The point of the (infinite) line whose y is the given value. A line parallel to the
        /// x axis has no such single point and gives its start.
        /// </summary>
        public static Vector2 GetLineIntersectionWithY(Line line, float y)
        {
            Vector2 direction = line.Direction;
            if (Mathf.Approximately(direction.y, 0f))
            {
                return line.Start;
            }

            float t = (y - line.Start.y) / direction.y;
            return new Vector2(line.Start.x + direction.x * t, y);
        }
    }
}
