/*
 * Requests the ExtraCoins dialog with a wait time and an upper coin amount.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads
{
    public class GetCoinsOpenDialogPayload : BaseOpenDialogPayload
    {
        /// <summary>
        /// uptoAmount defaults to 8000000 when omitted. For example, new
        /// GetCoinsOpenDialogPayload(DialogPriority.Normal, 2f) gives UptoAmount 8000000 and
        /// WaitTime 2.
        /// </summary>
        public GetCoinsOpenDialogPayload(DialogPriority priority, float waitTime, long uptoAmount = 8000000)
                : base(DialogNames.ExtraCoins, priority)
        {
            UptoAmount = uptoAmount;
            WaitTime = waitTime;
        }

        public long UptoAmount { get; private set; }

        public float WaitTime { get; private set; }
    }
}
