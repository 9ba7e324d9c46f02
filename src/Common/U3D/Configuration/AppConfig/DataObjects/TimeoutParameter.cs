/*
 * One named timeout, read from the Name and Seconds attributes rather than from child elements; a
 * Seconds attribute that is not an integer makes XmlSerializer fail for the whole document.
 */
using System.Text;
using System.Xml.Serialization;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
	[XmlRoot(ElementName = "TimeoutParameter")]
	public class TimeoutParameter
	{
		[XmlAttribute(AttributeName = "Name")]
		public string Name { get; set; }

		[XmlAttribute(AttributeName = "Seconds")]
		public int Seconds { get; set; }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("TimeoutParameters:");
			sb.AppendLine("Name: " + Name);
			sb.AppendLine("Seconds: " + Seconds);

			return sb.ToString();
		}
	}
}
