using System;

namespace cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts
{
    /// <summary>
    /// Represents guitar types which can take part in guitar hitting.
    /// </summary>
    public static class GuitarIds
    {
        /// <summary>
        /// This type of guitar should hit only spotlights.
        /// </summary>
        public const Int32 FirstHitterGuitarNumber = 0;

        /// <summary>
        /// This type of guitar should hit only Notes.
        /// </summary>
        public const Int32 SecondHitterGuitarNumber = 1;

        /// <summary>
        /// This type of guitar should hit letters.
        /// </summary>
        public const Int32 ThirdHitterGuitarNumber = 2;
    }
}
