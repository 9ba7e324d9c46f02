/*
 * Carries the new level number as an int for the top bar's level-up handling.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads
{
    public class TopBarLevelUpPayload : BaseInGamePayload
    {
        public TopBarLevelUpPayload(int newLevel) : base()
        {
            NewLevel = newLevel;
        }

        public int NewLevel { get; private set; }
    }
}
