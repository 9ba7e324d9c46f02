/*
 * A single win string, read from the WinStr attribute of a WinStringParameter element; ToString
 * returns it under a header line for logging.
 */
using System.Text;
using System.Xml.Serialization;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
	[XmlRoot(ElementName = "WinStringParameter")]
	public class WinStringParameter
	{
		[XmlAttribute(AttributeName = "WinStr")]
		public string WinStr { get; set; }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("WinStringParameters:");
			sb.AppendLine("WinStr: " + WinStr);

			return sb.ToString();
		}
	}
}
