/*
 * Session-scoped bonus state: the bonus pot status and the coin replenishment status. The
 * constructor and Reset apply the same defaults, but Reset creates a new replenish object instead
 * of changing the old one, so references held elsewhere keep the old values.
 */
using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Data
{
	[IocTypeMap(typeof(IBonusData), true, false)]
	public class BonusData : IBonusData, ISessionData
	{
		public BonusData()
		{
			InitBaseFields();
		}

		#region Implementation of ISessionData

		#region base prop
		public BonusPotStatusObj BonusPotStatus { get; set; }
		public ReplenishCoinsStatusObj ReplenishCoinsStatusObj { get; set; }
		#endregion base prop

		#region base method

		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.AppendLine("[BonusData]");
			sb.AppendLine(BonusPotStatus != null ? BonusPotStatus.ToString() : "null");
			sb.AppendLine(ReplenishCoinsStatusObj.ToString());
			return sb.ToString();
		}

		#region Init

		/// <summary>
		/// Inits this instance.
		/// </summary>
		private void InitBaseFields()
		{
			// Defaults: no replenishments used, a maximum of 3, and 86,400,000 ms left, which is
			// 24 hours.
			ReplenishCoinsStatusObj = new ReplenishCoinsStatusObj() { Count = 0, Max = 3, TimeLeftMillis = 86400000L };
		}

		#endregion // init

		/// <summary>
		/// Resets this instance.
		/// </summary>
		public void Reset()
		{
			InitBaseFields();
			// The pot status is cleared, so readers see null and ToString prints null until it is
			// set again.
			BonusPotStatus = null;
		}

		#endregion base method

		#endregion // Implementation of ISessionData
	}
}
