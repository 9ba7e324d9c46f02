/*
 * One name and URL pair, mapped by the JSON serializer through the JsonDataMember names;
 * UrlsParameters keys its lookup by Name, so each name should be unique.
 */
using System.Text;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
	[JsonDataContract]
	public class UrlParameters
	{
		[JsonDataMember(Name = "Name")]
		public string Name { get; set; }

		[JsonDataMember(Name = "Url")]
		public string Url { get; set; }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("UrlParameters:");
			sb.AppendLine("Name: " + Name);
			sb.AppendLine("Url: " + Url);

			return sb.ToString();
		}
	}
}
