/*
 * Sends the server a SetGiftSpin request that carries a spin count; the response handler only
 * writes a trace line and ignores the reply.
 */
using System.Globalization;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class GiftSpinNetCommand : SlotsClubNetCommandBase
    {
        public static void RequestGiftSpin(int giftSpinsAmount)
        {
            LogHelper.Log(LogOperationType.Trace, "GiftSpinNetCommand::RequestGiftSpin");
            var req = CreateServerRequest("SetGiftSpin");

            // Invariant culture keeps the number in plain form whatever the device locale, so 5 is
            // always sent as "5".
            req.AddSafeParamToVars("fs", giftSpinsAmount.ToString(CultureInfo.InvariantCulture));

            SendRequest(req);
        }

        public static void HandleSetGiftSpinResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "GiftSpinNetCommand::HandleGiftSpinResponse");
        }
    }
}
