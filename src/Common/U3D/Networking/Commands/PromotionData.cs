/*
 * Models the server's promotion reply: PromotionObj wraps a PromotionData read from the
 * "promotion" key. PromotionData carries the promotion's id, name, amount, numeric type, expiry
 * text and expired flag. Both ToString overrides produce multi-line debug text.
 */
using System;
using System.Text;

using UnityEngine;
using BRIRENEX.Common.Serialization.Json;

using cyreno.SlotsClub.Common.U3D.CommonBase;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
	[JsonDataContract]
	public class PromotionObj : BaseDataObj
	{
		public PromotionObj()
		{
		}

		[JsonDataMember(Name = "promotion")]
		public PromotionData PromotionData { get; set; }

		public override string ToString()
		{
			var debugMessage = new StringBuilder();
			debugMessage.AppendLine("[PromotionObj]");
			// The null check lets a reply without a "promotion" key still print its header.
			if (PromotionData != null) {
				debugMessage.AppendLine(PromotionData.ToString());
			}
			return debugMessage.ToString();
		}
	}
		
	[JsonDataContract]
	public class PromotionData 
	{
		public PromotionData()
		{
		}

		[JsonDataMember(Name = "pid")]
		public string Pid { get; set; }

		[JsonDataMember(Name = "name")]
		public string Name { get; set; }

		[JsonDataMember(Name = "amount")]
		public int Amount { get; set; }

		[JsonDataMember(Name = "type")]
		public int Type { get; set; }

		[JsonDataMember(Name = "expireDate")]
		public string ExpireDate { get; set; }

		/// <summary>
		/// ExpireDate is kept as raw text, and IsExpired is read on its own from the "expired" key
		/// rather than worked out from the date.
		/// </summary>
		[JsonDataMember(Name = "expired")]
		public bool IsExpired { get; set; }

		public override string ToString()
		{
			var debugMessage = new StringBuilder();
			debugMessage.AppendLine("[PromotionObj]");
			debugMessage.AppendLine("Pid: " + Pid);
			debugMessage.AppendLine("Name: " + Name);
			debugMessage.AppendLine("Amount: " + Amount);
			debugMessage.AppendLine("Type: " + Type);
			debugMessage.AppendLine("ExpireDate: " + ExpireDate);
			debugMessage.AppendLine("IsExpired: " + IsExpired);
			return debugMessage.ToString();
		}
	}
}
