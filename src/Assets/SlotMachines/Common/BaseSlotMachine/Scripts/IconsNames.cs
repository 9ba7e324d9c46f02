/*
 * Slot icon names: five H, five L and four S icons.
 */
namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
	public enum IconsNames 
	{
		H1, H2, H3, H4, H5, L1, L2, L3, L4, L5, S1, S2, S3, S4		
	}
}
