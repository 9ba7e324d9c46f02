namespace cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid
{
    /// <summary>
    /// Star example: stars 2, 1 and 1 over 400 free pixels give 200, 100 and 100.
    /// </summary>
    public enum GridUnitType
    {
        /// <summary>
        /// Length content
        /// </summary>
        Auto = 0,
        /// <summary>
        /// Length in pixels
        /// </summary>
        Pixel = 1,
        /// <summary>
        /// Star, used for when the content views must be divided.
        /// If all the cells has star 1. Then the available space will be divided between them.
        /// If one cell has star 2 and the rest star 1: that cell will occupy the double space of the rest.
        /// </summary>
        Star = 2
    }
}
