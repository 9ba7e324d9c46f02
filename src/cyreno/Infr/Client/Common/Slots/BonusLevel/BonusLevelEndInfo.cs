/*
 * Holds one settable BonusMoney amount as a double.
 */
namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    public class BonusLevelEndInfo
    {
        public double BonusMoney { get; set; }
    }
}
