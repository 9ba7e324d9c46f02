/*
 * Carries a new money total as a long, plus an animation flag. The flag defaults to true when
 * omitted, so a money update animates unless the caller passes false.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads
{
    public class MoneyUpdatedPayload : BaseInGamePayload
    {
        public MoneyUpdatedPayload(long newMoneyAmount, bool isWithAnimation = true) : base()
        {
            NewMoneyAmount = newMoneyAmount;
            IsWithAnimation = isWithAnimation;
        }

        public long NewMoneyAmount { get; private set; }
        public bool IsWithAnimation { get; private set; }
    }
}
