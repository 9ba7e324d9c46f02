/*
 * JSON-mapped friend record. Id, name and pic_square come from the serialized data, while
 * IsChecked and IsEnabled are local flags excluded from serialization.
 */
using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Social.Common
{
	[JsonDataContract]
	public class SocialFriendDataObject : BaseDataObj
	{
		public SocialFriendDataObject()
		{
		}

		[JsonDataMemberIgnore]
		public bool IsChecked { get; set; }

		[JsonDataMemberIgnore]
		public bool IsEnabled { get; set; }

		[JsonDataMember(Name = "id")]
		public string Id { get; set; }
		
		[JsonDataMember(Name = "name")]
		public string Name { get; set; }

		[JsonDataMember(Name = "pic_square")]
		public string PictureUrl { get; set; }

		/// <summary>
		/// Builds one line per value, each ending with a newline; IsEnabled is not included.
		/// </summary>
		public override string ToString()
		{
			var valuesBuilder = new StringBuilder();
			valuesBuilder.AppendLine("IsChecked = " + IsChecked);
			valuesBuilder.AppendLine("Id = " + Id);
			valuesBuilder.AppendLine("Name = " + Name);
			valuesBuilder.AppendLine("PictureUrl = " + PictureUrl);
			
			return valuesBuilder.ToString();
		}
	}
}
