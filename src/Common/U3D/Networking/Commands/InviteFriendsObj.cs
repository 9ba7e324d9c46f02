namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
    //<doc>
    //    <description>Reward info for friends who are invited has been set.</description>
    //    <usage>
    //        <objectDefinition>
    //            <type>data object</type>
    //            <name>InviteFriendsObj</name>
    //            <parent>BaseDataObj</parent>
    //            <filename>InviteFriendsInfo.cs</filename>
    //            <serializable>true</serializable>
    //        </objectDefinition>
    //        <package>
    //            <network>
    //                <outgoing>
    //                    <parameter>
    //                        <description>Reward info for friends who are invited is set with AddUserToFriends command</description>
    //                    </parameter>
    //                </outgoing>
    //            </network>
    //        </package>
    //    </usage>
    //</doc>    
    
    using System.Text;
    
    using BRIRENEX.Common.Serialization.Json;
    
    using cyreno.SlotsClub.Common.U3D.CommonBase;

    /// <summary>
    /// Reward summary for AddUserToFriends, read from "bonus" and "countSuccess". It has the same
    /// fields as InvitedFriendsByTokensObj but is a distinct type.
    /// </summary>
    [JsonDataContract]
    public class InviteFriendsObj : BaseDataObj {
        [JsonDataMember(Name = "bonus")]
        public int Bonus { get; set; }
        [JsonDataMember(Name = "countSuccess")]
        public int CountSuccess { get; set; }

        #region Public methods
        /// <summary>
        /// Debug dump with one field per line.
        /// </summary>
        public override string ToString() {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("[InviteFriendsObj]");
            stringBuilder.AppendLine("Bonus: " + this.Bonus);
            stringBuilder.AppendLine("CountSuccess: " + this.CountSuccess);
            return stringBuilder.ToString();
        }
        #endregion 
    }
}
