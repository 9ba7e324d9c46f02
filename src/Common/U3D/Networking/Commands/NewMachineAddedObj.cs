using BRIRENEX.Common.Serialization.Json;

using cyreno.SlotsClub.Common.U3D.CommonBase;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
    //<doc>
    //    <description>Containes info for New Machine Dialog</description>
    //    <usage>
    //        <objectDefinition>
    //            <type>data object</type>
    //            <name>NewMachineAddedObj</name>
    //            <parent>BaseDataObj</parent>
    //            <filename>NewMachineNotification.cs</filename>
    //            <serializable>true</serializable>
    //        </objectDefinition>
    //        <package>
    //            <network>
    //                <incoming>
    //                    <parameter>
    //                        <description>New Machine Dialog info is returned from GetNewMachineDialogStatus command</description>
    //                    </parameter>
    //                </incoming>
    //            </network>
    //        </package>
    //    </usage>
    //</doc>   
    [JsonDataContract]
    public class NewMachineAddedObj : BaseDataObj {
        /// <summary>
        /// Dialog data under "newMachineDialog". The handler opens a dialog only when this is
        /// non-null.
        /// </summary>
        [JsonDataMember(Name = "newMachineDialog")]
        public NewMachineDialog Dialog { get; set; }
    }
}
