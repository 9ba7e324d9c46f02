/*
 * Names the bonus-level variants, one member per themed bonus round.
 */
namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.BonusLevelPayloads
{
    public enum BonusLevelTypes
    {
        /// <summary>
        /// No values are assigned, so members count from 0 in declaration order, and inserting one
        /// shifts every later value.
        /// </summary>
        GoldenGunsBonus,
        MedievalCrownBonus,
        ArabianNightsBonus,
        GrimmsForestBonus,
        DiscoMadnessBonus,
        PiratesJackpotBonus,
        The50SBonus,
        AmazonTreasuresBonus,
        LuckyFarmBonus,
        VikingsGloryBonus,
        GoldenDynastyBonus
    }
}
