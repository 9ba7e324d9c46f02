namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    /// <summary>
    /// Level randomizer type.
    /// Probably bonus level captures should not be same at free bonus level and real bonus level.
    /// To provide this randomizer type parameter was added.
    /// </summary>
    public enum BonusLevelRandomizerType
    {
        /// <summary>
        /// Captures for slots.club bonus levels.
        /// </summary>
        SlotsClub = 1,

        /// <summary>
        /// Captures for best casino bonus levels.
        /// </summary>
        BestCasino = 0
    }
}
