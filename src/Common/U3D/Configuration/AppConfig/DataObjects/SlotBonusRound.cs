/*
 * Holds the tuning numbers of one bonus round, read as child elements of a SlotBonusRound element:
 * click limits, checkpoint limits and spacing, a leftover-item minimum and two double factors.
 * Nothing here checks the values, so MinClicks can exceed MaxClicks if the XML says so.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "SlotBonusRound")]
    public class SlotBonusRound
    {
        /// <summary>
        /// Id is read from XML but left out of ToString, which starts directly with MinClicks.
        /// </summary>
        [XmlElement(ElementName = "Id")]
        public int Id { get; set; }

        [XmlElement(ElementName = "MinClicks")]
        public int MinClicks { get; set; }
        [XmlElement(ElementName = "MaxClicks")]
        public int MaxClicks { get; set; }
        [XmlElement(ElementName = "MaxCheckPoints")]
        public int MaxCheckPoints { get; set; }
        [XmlElement(ElementName = "MaxCheckPointsSpacing")]
        public int MaxCheckPointsSpacing { get; set; }
        [XmlElement(ElementName = "MinLeftOverItems")]
        public int MinLeftOverItems { get; set; }
        /// <summary>
        /// Concatenation formats these doubles with the current culture, so 1.5 can print as "1,5".
        /// </summary>
        [XmlElement(ElementName = "ClicksFactor")]
        public double ClicksFactor { get; set; }
        [XmlElement(ElementName = "WinsFactor")]
        public double WinsFactor { get; set; }

        #region ovveriden Object methods

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("MinClicks: " + MinClicks);
            sb.AppendLine("MaxClicks: " + MaxClicks);
            sb.AppendLine("MaxCheckPoints: " + MaxCheckPoints);
            sb.AppendLine("MaxCheckPointsSpacing: " + MaxCheckPointsSpacing);
            sb.AppendLine("MinLeftOverItems: " + MinLeftOverItems);
            sb.AppendLine("ClicksFactor: " + ClicksFactor);
            sb.AppendLine("WinsFactor: " + WinsFactor);
            return sb.ToString();
        }
        #endregion
    }
}
