/*
 * Requests the prefab named NewMachineDialog through the NewSlotAddedDialog constant, carrying a
 * machine's id, name and image URL. Unlike most payloads here, it keeps its values in private
 * fields behind get-only properties. The effect is the same as the private-set auto-properties
 * elsewhere: values are fixed once the constructor returns.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads {
    public class NewMachineAddedOpenDialogPayload : BaseOpenDialogPayload {
        private int _machineId;
        private string _machineName;
        /// <summary>
        /// Stored as the given string. No URL format is checked.
        /// </summary>
        private string _machineImageUrl;

        public NewMachineAddedOpenDialogPayload(int machineId, string machineName, 
                                                string machineImageUrl, 
                                                DialogPriority priority) : base(DialogNames.NewSlotAddedDialog, priority)
        {
            _machineId = machineId;
            _machineName = machineName;
            _machineImageUrl = machineImageUrl;
        }

        public int MachineId {
            get { return _machineId; }
        }

        public string MachineName {
            get { return _machineName; }
        }

        public string MachineImageUrl {
            get { return _machineImageUrl; }
        }
    }
}
