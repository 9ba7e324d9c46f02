/*
 * Carries a new experience total as a long, plus an animation flag. When the caller omits the flag
 * it defaults to true, so an update animates unless it is explicitly turned off.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads
{
    public class ExperienceUpdatedTopBarPayload : BaseInGamePayload
    {
        public ExperienceUpdatedTopBarPayload(long newExperinceAmount, bool isWithAnimation = true) : base()
        {
            NewExperinceAmount = newExperinceAmount;
            IsWithAnimation = isWithAnimation;
        }

        public long NewExperinceAmount { get; private set; }
        public bool IsWithAnimation { get; private set; }
    }
}
