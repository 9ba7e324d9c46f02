/*
 * Creates the Best Casino or Slots Club bonus level randomizer, passing luck bounds, current luck,
 * click bounds and total won through unchanged; each call returns a new instance with its own
 * random generator.
 */
namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    public static class BonusLevelRandomizerFactory
    {
        public static BestCasinoBonusLevelRandomizer GetBestCasinoRandomizer(int minLuck, int maxLuck,
            double currentLuck, int minClicks, int maxClicks, double totalWon)
        {
            return new BestCasinoBonusLevelRandomizer(minLuck, maxLuck, currentLuck, minClicks, maxClicks, totalWon);
        }

        public static SlotsClubBonusLevelRandomizer GetSlotsClubRandomizer(int minLuck, int maxLuck, double currentLuck,
            int minClicks, int maxClicks, double totalWon)
        {
            return new SlotsClubBonusLevelRandomizer(minLuck, maxLuck, currentLuck, minClicks, maxClicks, totalWon);
        }
    }
}
