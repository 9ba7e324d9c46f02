/*
 * Numeric ids for the seven stage instruments in the Rock Hero bonus level.
 */
using System;

namespace cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts
{
    public static class MusicalInstrumentIds
    {
        /// <summary>
        /// Ids run consecutively from 0 to 6, from DrumsNumber to SmokeMachineNumber.
        /// </summary>
        public const Int32 DrumsNumber = 0;

        public const Int32 ComboSpeakersNumber = 1;

        public const Int32 SpeakersNumber = 2;

        public const Int32 SynthesizerNumber = 3;

        public const Int32 GuitarNumber = 4;

        public const Int32 MonitorNumber = 5;

        public const Int32 SmokeMachineNumber = 6;
    }
}
