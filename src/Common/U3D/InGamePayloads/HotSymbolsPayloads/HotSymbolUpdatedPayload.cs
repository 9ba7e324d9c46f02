using cyreno.SlotsClub.Common.U3D.InGamePayloads.HotSymbolsPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.HotSymbolsPayloads
{
    public class HotSymbolUpdatedPayload : BaseHotSymbolPayload
    {
        /// <summary>
        /// SpinsLeft is an int but Bonus is a long, matching the other win amounts here.
        /// </summary>
        public HotSymbolUpdatedPayload(int spinsLeft, long bonus)
        {
            SpinsLeft = spinsLeft;
            Bonus = bonus;
        }

        public int SpinsLeft { get; private set; }

        public long Bonus { get; private set; }
    }
}
