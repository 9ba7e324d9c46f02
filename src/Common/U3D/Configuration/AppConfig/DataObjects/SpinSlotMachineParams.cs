/*
 * Carries the reel spin speeds, times and delays as floats read from child elements, and is used
 * both in the shared Common block and per machine. XmlSerializer leaves any missing element at 0
 * and no range is checked here, so values reach their users exactly as written in the XML.
 */
using System.Xml.Serialization;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot]
    public class SpinSlotMachineParams
    {
        [XmlElement(ElementName = "BaseSpeed")]
        public float BaseSpeed { get; set; }

        [XmlElement(ElementName = "StartSpeed")]
        public float StartSpeed { get; set; }

        [XmlElement(ElementName = "StartTime")]
        public float StartTime { get; set; }

        [XmlElement(ElementName = "StartTimeBetweenReels")]
        public float StartTimeBetweenReels { get; set; }

        [XmlElement(ElementName = "EndTimeBetweenReels")]
        public float EndTimeBetweenReels { get; set; }

        [XmlElement(ElementName = "TimeOut")]
        public float TimeOut { get; set; }

        [XmlElement(ElementName = "StopSpeed")]
        public float StopSpeed { get; set; }

        [XmlElement(ElementName = "ReelSpinningSpeed")]
        public float ReelSpinningSpeed { get; set; }

        [XmlElement(ElementName = "DelayTimeFor2Specials")]
        public float DelayTimeFor2Specials { get; set; }
    }
}
