/*
 * Describes one pay line read from a Line XML element: the cell indices it passes through, its
 * colour type and its index number. ToString lists every cell index on its own line.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "Line")]
    public class Line
    {
        /// <summary>
        /// A public field rather than a property, which XmlSerializer still reads. Items sit under
        /// a CellIndexItems wrapper, and a missing wrapper leaves the array null, which ToString
        /// skips.
        /// </summary>
        [XmlArray(ElementName = "CellIndexItems")]
        public Int32[] Indices;
        [XmlElement(ElementName = "ColorType")]
        public LineColorType LineColorType { get; set; }
        /// <summary>
        /// Lines.LineByIndex uses this as its dictionary key, so each line needs a distinct value.
        /// </summary>
        [XmlElement(ElementName = "LineIndex")]
        public Int32 LineIndex { get; set; }

        #region OverRidenObject
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Line:");
            sb.AppendLine("LineColorType: " + LineColorType);
            sb.AppendLine("LineIndex: " + LineIndex);
            if (null != Indices)
            {
                sb.AppendLine("Indices:");
                foreach (int idx in Indices)
                {
                    sb.AppendLine("index: " + idx);
                }
            }
            return sb.ToString();
        }
        #endregion OverRidenObject
    }
}
