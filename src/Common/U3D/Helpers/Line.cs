using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Helpers
{
    /// <summary>
    /// A straight line in the plane, through two points.
    /// </summary>
    public class Line
    {
        public Line(Vector2 start, Vector2 end)
        {
            Start = start;
            End = end;
        }

        public Vector2 Start { get; private set; }

        public Vector2 End { get; private set; }

        /// <summary>
        /// End minus Start.
        /// </summary>
        public Vector2 Direction
        {
            get { return End - Start; }
        }
    }
}
