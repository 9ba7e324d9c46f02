/*
 * Data object for a new-machine dialog, read from the short JSON keys mId and mN plus imageURL.
 * The constructor sets MachineId to InvalidMachineId (-1), so a reply without mId can be
 * recognised.
 */
using BRIRENEX.Common.Serialization.Json;

using cyreno.SlotsClub.Common.U3D.CommonBase;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	[JsonDataContract]
	public class NewMachineDialog : BaseDataObj
	{
		public const int InvalidMachineId = -1;

		public NewMachineDialog ()
		{
			MachineId = InvalidMachineId;
		}

		[JsonDataMember(Name = "mId")]
		public int MachineId { get; set; }

		[JsonDataMember(Name = "mN")]
		public string MachineName { get; set; }

		[JsonDataMember(Name = "imageURL")]
		public string MachineImageUrl { get; set; }
	}
}
