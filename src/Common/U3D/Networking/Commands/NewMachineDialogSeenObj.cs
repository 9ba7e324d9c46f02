/*
 * Holds the server's reply to marking the new-machine dialog as seen; it reads only the "success"
 * flag from the JSON.
 */
using BRIRENEX.Common.Serialization.Json;

using cyreno.SlotsClub.Common.U3D.CommonBase;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	[JsonDataContract]
	public class NewMachineDialogSeenObj : BaseDataObj
	{
		public NewMachineDialogSeenObj ()
		{
		}

		[JsonDataMember(Name = "success")]
		public bool Success { get; set; }
	}
}
