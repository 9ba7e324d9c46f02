/*
 * Pairs a line colour type with a UnityEngine.Color read from a LineColor XML element; LineColors
 * indexes these by type.
 */
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "LineColor")]
    public class LineColor
    {
        [XmlElement(ElementName = "LineColorType")]
        public LineColorType LineColorType { get; set; }
        /// <summary>
        /// Color is a struct with public r, g, b and a fields, which XmlSerializer reads as child
        /// elements; any component missing from the XML stays 0.
        /// </summary>
        [XmlElement(ElementName = "Color")]
        public Color Color { get; set; }

        #region OverRidenObject
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("LineColor:");
            sb.AppendLine("LineColorType: " + LineColorType);
            sb.AppendLine("Color: " + Color);
            return sb.ToString();
        }
        #endregion OverRidenObject
    }
}
