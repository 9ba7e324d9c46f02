/*
 * Carries the bonus pot amounts parsed from a status reply. It also keeps the raw JSON of that
 * reply so a per-friend amount map can be built on demand.
 */
using System.Collections.Generic;
using BRIRENEX.Common.Serialization.Json;
using BRIRENEX.Common.Extensions;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using System.Text;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    [JsonDataContract]
    public class BonusPotStatusObj : BaseDataObj
    {
		[JsonDataMemberIgnore]
		private Dictionary<string, long> _friendsAmount;

        public BonusPotStatusObj() : base()
        {
        }

        [JsonDataMember(Name = "amount")]
		public long Amount { get; set; }

		[JsonDataMember(Name = "minAmount")]
		public long MinAmount { get; set; }

		[JsonDataMember(Name = "maxAmount")]
		public long MaxAmount { get; set; }

		[JsonDataMemberIgnore]
		public JsonData JsonDataOrigin { get; set; }

		[JsonDataMemberIgnore]
		public Dictionary<string, long> FriendsAmount
		{
			get
			{
				// Built once on first read and then cached. While JsonDataOrigin is unset it
				// returns null, and a reply without friendsAmount yields an empty dictionary.
				if (_friendsAmount == null && JsonDataOrigin != null)
				{
					_friendsAmount = new Dictionary<string, long>();

					if (JsonDataOrigin.Map.Contains("friendsAmount"))
					{
						JsonData friendsInfo = JsonDataOrigin["friendsAmount"];

						foreach (System.Collections.DictionaryEntry entry in (System.Collections.IDictionary)friendsInfo)
						{
							JsonData friendInfo = (JsonData)entry.Value;

							// Each value is unboxed as int and then widened to long, so a value
							// the JSON layer holds as anything other than int throws
							// InvalidCastException.
							_friendsAmount.Add((string)entry.Key, (long)(int)friendInfo.GetPrimitiveValue());
						}
					}
				}

				return _friendsAmount;
			}
		}

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            str.AppendLine("[BonusPotStatusObj]");
			str.AppendLine("Amount: " + this.Amount);
			str.AppendLine("MinAmount: " + this.MinAmount);
			str.AppendLine("MaxAmount: " + this.MaxAmount);

			// The header line is always written; entries follow only when the map exists and has
			// items.
			str.AppendLine("FriendsAmount:");

			if (!this.FriendsAmount.IsNullOrEmpty())
			{
				foreach (KeyValuePair<string, long> kvp in this.FriendsAmount)
				{
					str.AppendLine(string.Format("Key: {0}, Value: {1}", kvp.Key, kvp.Value));
				}
			}

            return str.ToString();
        }
    }
}
