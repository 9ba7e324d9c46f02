/*
 * Bit flags for element alignment and stretching; members combine with bitwise OR.
 */
using System;

namespace BRIRENEX.Common.UnityGrid
{
    [Flags]
    public enum ElementAlignment
    {
        /// <summary>
        /// Center is 0, so it means no flag is set, and HasFlag(Center) is true for every value.
        /// </summary>
        Center = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
        VerticalStretch = 16,
        HorizontalStretch = 32,
        VerticalStretchLocked = 64,
        HorizontalStretchLocked = 128,
    }
}
