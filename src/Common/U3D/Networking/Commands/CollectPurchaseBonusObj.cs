/*
 * Models the server's reply to collecting a purchase bonus. The JSON serializer fills
 * CollectPurchasBonusObj, whose "collected" member holds a Collected object with the transaction
 * id and the coin count. Both ToString overrides build multi-line debug text, and the wrapper puts
 * the nested object's text under its own header.
 */
using System.Text;

using UnityEngine;
using BRIRENEX.Common.Serialization.Json;

using cyreno.SlotsClub.Common.U3D.CommonBase;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	[JsonDataContract]
	public class CollectPurchasBonusObj : BaseDataObj
	{
		public CollectPurchasBonusObj()
		{
		}
			
		[JsonDataMember(Name = "collected")]
		public Collected Collected { get; set; }

		public override string ToString()
		{
			StringBuilder debugMessage = new StringBuilder();
			debugMessage.AppendLine("[CollectPurchasBonusObj]");
			debugMessage.AppendLine(Collected.ToString());
			return debugMessage.ToString();
		}
	}
		
	[JsonDataContract]
	public class Collected
	{
		public Collected()
		{
		}
			
		[JsonDataMember(Name = "transactionId")]
		public string TransactionId { get; set; }

		[JsonDataMember(Name = "coins")]
		public int Coins { get; set; }

		public override string ToString()
		{
			StringBuilder debugMessage = new StringBuilder();
			debugMessage.AppendLine("[Collected]");
			debugMessage.AppendLine("TransactionId: " + TransactionId);
			debugMessage.AppendLine("Coins: " + Coins);
			return debugMessage.ToString();
		}
	}
}
