/*
 * Links a sound key to a sound file name, both read as child elements of a SlotBonusSound element;
 * ToString prints the pair for logging. A missing element leaves its string null, which prints as
 * an empty value.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "SlotBonusSound")]
    public class SlotBonusSound
    {
        [XmlElement(ElementName = "SoundKey")]
        public string SoundKey { get; set; }
        [XmlElement(ElementName = "SoundFileName")]
        public string SoundFileName { get; set; }

        #region ovveriden Object methods

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("SlotBonusSound: ");
            sb.AppendLine("SoundKey: " + SoundKey);
            sb.AppendLine("SoundFileName: " + SoundFileName);
            return sb.ToString();
        }
        #endregion
    }
}
