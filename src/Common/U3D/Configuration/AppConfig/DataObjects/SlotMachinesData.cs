/*
 * Root of the slot machines XML, holding a shared Common block and the SlotMachineItems array.
 * Machines are looked up by SlotServerId through a dictionary that is built on the first lookup
 * and then cached, so the array must be fully loaded before SlotMachineByServerId is first called.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "SlotMachines")]
    public class SlotMachinesData
    {
        [XmlElement(ElementName = "Common")]
        public SlotMachineCommon SlotMachineCommon { get; set; }

        [XmlArray(ElementName = "SlotMachineItems")]
        public SlotMachine[] SlotMachineArr { get; set; }

        private IDictionary<int, SlotMachine> _slotMachineByServerId;

        /// <summary>
        /// Returns null rather than throwing when no machine has the given server id, so callers
        /// must check the result.
        /// </summary>
        public SlotMachine SlotMachineByServerId(int serverId)
        {
            if (SlotMachineByServerIdDic.ContainsKey(serverId))
            {
                return SlotMachineByServerIdDic[serverId];
            }
            else
            {
                return null;
            }
        }

        [XmlIgnore]
        private IDictionary<int, SlotMachine> SlotMachineByServerIdDic
        {
            get
            {
                if (_slotMachineByServerId == null)
                {
                    _slotMachineByServerId = new Dictionary<int, SlotMachine>();
                    // A null SlotMachineArr throws here, and two machines with the same
                    // SlotServerId make Add throw.
                    foreach (SlotMachine sm in SlotMachineArr)
                    {
                        _slotMachineByServerId.Add(sm.SlotServerId, sm);
                    }
                }
                return _slotMachineByServerId;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("[SlotMachinesData]");
            // The null guard lets logging work before the array is loaded.
            if (SlotMachineArr != null)
            {
                sb.AppendLine("SlotMachineArr:");
                foreach (SlotMachine item in SlotMachineArr)
                {
                    sb.AppendLine(item.ToString());
                }
            }

            return sb.ToString();
        }
    }
}
