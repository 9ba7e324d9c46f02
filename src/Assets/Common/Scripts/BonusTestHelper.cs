/*
 * Asset holding a map from bonus number to randomizer type. Its constructor seeds bonuses 1 and 2
 * as Normal and bonus 3 as BigWin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts
{
	[Serializable]
	public class BonusTestHelper : ScriptableObject
	{
		public enum RandomizerType
		{
			Normal = 0,
			BigWin = 1,
		}
		
		public Dictionary<int, RandomizerType> BonusRandomizers = new Dictionary<int, RandomizerType>();

		public BonusTestHelper()
		{
			BonusRandomizers.Add(1, RandomizerType.Normal);
			BonusRandomizers.Add(2, RandomizerType.Normal);
			BonusRandomizers.Add(3, RandomizerType.BigWin);
		}
	}
}
