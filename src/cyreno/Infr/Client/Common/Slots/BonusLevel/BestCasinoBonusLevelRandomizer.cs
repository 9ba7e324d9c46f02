/*
 * Splits a bonus level's money into per-item winnings. GetWinningsData draws a click count from
 * the base class. GetWinnings then fills the first clicksCount items with amounts from an
 * IntegerCentsRandomizer that add up to the total, and fills the remaining items with decoy
 * amounts from a CentsRandomizer.
 */
namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    public class BestCasinoBonusLevelRandomizer : BonusLevelRandomizer
    {
        public BestCasinoBonusLevelRandomizer(int minLuck, int maxLuck, double currentLuck, int minClicksCount,
            int maxClicksCount, double totalWon)
            : base(minLuck, maxLuck, currentLuck, minClicksCount, maxClicksCount, totalWon)
        {
        }

        public double[] GetWinningsData(int bonusLevelItemsCount, double moneyVariationPercentage,
            double bonusLevelMoney, out int clicksCount)
        {
            clicksCount = GetClicksCount();
            var closedItemsWinnings = GetWinnings(bonusLevelItemsCount, moneyVariationPercentage, bonusLevelMoney,
                clicksCount);
            return closedItemsWinnings;
        }

        private static double[] GetWinnings(int bonusLevelItemsCount, double moneyVariationPercentage,
            double totalBonusLevelMoney, int itemsToOpenCount)
        {
            var result = new double[bonusLevelItemsCount];
            // baseMoney is the even share per opened item and variationInMoney is the upper bound
            // for random amounts; for 1000 over 4 clicks with a 0.2 variation these are 250 and
            // 300.
            var baseMoney = totalBonusLevelMoney/itemsToOpenCount;
            var variationInMoney = baseMoney + baseMoney*moneyVariationPercentage;

            var rndRanger = new CentsRandomizer(baseMoney, variationInMoney, 100);
            var summRndRanger = new IntegerCentsRandomizer(totalBonusLevelMoney, itemsToOpenCount);

            for (var i = 0; i < bonusLevelItemsCount; i++)
            {
                // addition is how far a random amount lands from the even share; it is passed on
                // so IntegerCentsRandomizer moves that much to the next item while keeping the
                // sum. With 250 and 300 the CentsRandomizer always yields 200, so addition is -50
                // and the opened items come out 300, 200, 200, 300.
                var addition = rndRanger.Next() - baseMoney;

                var closedItemWinningSumm = 0.0;
                if (i < itemsToOpenCount)
                {
                    closedItemWinningSumm = summRndRanger.Next(addition);
                    result[i] = closedItemWinningSumm;
                    totalBonusLevelMoney -= closedItemWinningSumm;
                }else
                {
                    // Items past the click count get an independent random amount that is not
                    // taken from the total.
                    closedItemWinningSumm = rndRanger.Next();
                    result[i] = closedItemWinningSumm;
                }
            }
            return result;
        }

    }
}
