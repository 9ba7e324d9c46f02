/*
 * Models the server's list of purchase bonuses: each "purchaseBonuses" entry becomes a
 * PurchaseBonus holding a transaction id and a coin amount. ToString builds debug text by placing
 * each bonus's own text under one header line.
 */
using System.Text;

using UnityEngine;
using BRIRENEX.Common.Serialization.Json;
using BRIRENEX.Common.Extensions;

using cyreno.SlotsClub.Common.U3D.CommonBase;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	[JsonDataContract]
	public class GetPurchasesBonusObj : BaseDataObj
	{
		public GetPurchasesBonusObj()
		{
		}

		[JsonDataMember(Name = "purchaseBonuses")]
		public PurchaseBonus[] PurchaseBonuses { get; set; }

		public override string ToString()
		{
			var debugMessage = new StringBuilder();
			debugMessage.AppendLine("[GetPurchasesBonusObj]");
			// The IsNullOrEmpty guard means a missing or empty bonus array prints only the header
			// instead of throwing.
			if (!PurchaseBonuses.IsNullOrEmpty<PurchaseBonus>())
			{
				foreach (var bonus in PurchaseBonuses)
				{
					debugMessage.AppendLine(bonus.ToString());
				}
			}
			return debugMessage.ToString();
		}
	}

	[JsonDataContract]
	public class PurchaseBonus : BaseDataObj
	{
		public PurchaseBonus()
		{
		}

		[JsonDataMember(Name = "transactionId")]
		public string TransactionId { get; set; }

		[JsonDataMember(Name = "coins")]
		public int Coins { get; set; }

		public override string ToString()
		{
			var debugMessage = new StringBuilder();
			debugMessage.AppendLine("[PurchaseBonus]");
			debugMessage.AppendLine("TransactionId: " + TransactionId);
			debugMessage.AppendLine("Coins: " + Coins);
			return debugMessage.ToString();
		}
	}
}
