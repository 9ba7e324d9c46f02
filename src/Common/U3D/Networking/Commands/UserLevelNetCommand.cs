/*
 * Sends a request that sets the local user's XP level on the server.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Network.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Network.Requests;
using cyreno.SlotsClub.Common.U3D.Configuration;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
	public class UserLevelNetCommand : SlotsClubNetCommandBase {
		/// <summary>
        /// Local user's level reset networking command
        /// </summary>
		public static void ResetUserLevel(string newUserLevel) {
			// SlotsClubServletAddressProvider routes SetUserXpLevel to the Reload servlet, and the
			// level is passed as a string request variable.
			BaseServerRequest request = CreateServerRequest("SetUserXpLevel");
			request.AddSafeParamToVars("pw", "PASSWORD_PLACEHOLDER");
			request.AddSafeParamToVars("level", newUserLevel);

			// SetUserXpLevel has no entry in SlotsClubCommandHandlers, so
			// SlotsClubCommandHandlingMapper finds no handler for a response to it.
			SendRequest(request);
		}
	}
}
