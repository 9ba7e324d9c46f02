/*
 * String keys for slot machine music: five ambient keys, one background, one free-spins and three
 * spin keys. AllMusicTypes lists all ten in declaration order.
 */
using System;

namespace cyreno.SlotsClub.Common.U3D.SoundFX
{
	public static class SlotMachineMusicType
	{
		public const string Ambient1 = "ambient1";
		public const string Ambient2 = "ambient2";
		public const string Ambient3 = "ambient3";
		public const string Ambient4 = "ambient4";
		public const string Ambient5 = "ambient5";
		public const string Background = "background";
		public const string FreeSpins = "free_spins";
		public const string Spin1 = "spin1";
		public const string Spin2 = "spin2";
		public const string Spin3 = "spin3";
		
		public static readonly String[] AllMusicTypes = new []{Ambient1, Ambient2, Ambient3, Ambient4, Ambient5, Background, FreeSpins, Spin1, Spin2, Spin3};
	}
}
