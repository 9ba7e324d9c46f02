/*
 * One named string entry of a slot machine, read from the Name and StringValue child elements;
 * SlotMachine.SlotStringByName maps Name to StringValue, so each name must be unique within a
 * machine.
 */
using System.Text;
using System.Xml.Serialization;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "SlotMachineStr")]
    public class SlotMachineStr
    {
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }

        [XmlElement(ElementName = "StringValue")]
        public string StringValue { get; set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("SlotMachineStr:");
            sb.AppendLine("Name: " + Name);
            sb.AppendLine("StringValue: " + StringValue);

            return sb.ToString();
        }
    }
}
