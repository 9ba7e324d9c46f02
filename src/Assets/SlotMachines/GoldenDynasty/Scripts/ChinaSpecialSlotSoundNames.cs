/*
 * Holds the sound key used for the explosion effect.
 */
namespace cyreno.SlotsClub.Assets.SlotMachines.GoldenDynasty.Scripts
{
	public class ChinaSpecialSlotSoundNames 
	{
		public const string ChinaExplotion = "china_explosion";
	}
}
