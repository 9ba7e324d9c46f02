/*
 * Wraps the WinStringParameterItems array; unlike the other lists here, it builds no lookup
 * dictionary.
 */
using System.Xml.Serialization;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
	[XmlRoot(ElementName = "WinStringParameters")]
	public class WinStringParameters
	{
		[XmlArray(ElementName = "WinStringParameterItems")]
		public WinStringParameter[] WinStrParameters { get; set; }
	}
}
