/*
 * Holds the spin parameters from the Common element of the slot machines XML, alongside the
 * per-machine SpinParams that each SlotMachine carries.
 */
using System.Xml.Serialization;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot]
    public class SlotMachineCommon
    {
        [XmlElement(ElementName = "SpinSlotMachineParams")]
        public SpinSlotMachineParams SpinParams { get; set; }
    }
}
