namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
    //<doc>
    //    <description>Reward info for friends who are invited by tokens.</description>
    //    <usage>
    //        <objectDefinition>
    //            <type>data object</type>
    //            <name>InvitedFriendsByTokensObj</name>
    //            <parent>BaseDataObj</parent>
    //            <filename>IncentiveInvitationInfo.cs</filename>
    //            <serializable>true</serializable>
    //        </objectDefinition>
    //        <package>
    //            <network>
    //                <outgoing>
    //                    <parameter>
    //                        <description>Reward info for friends who are invited by tokens is set with GetInvitedFriendsByTokens command</description>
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
    /// Token-invitation reward summary read from JSON keys "bonus" and "countSuccess". It has the
    /// same shape as InviteFriendsObj but is a separate type, so handlers keyed by type do not mix
    /// the two.
    /// </summary>
    [JsonDataContract]
    public class InvitedFriendsByTokensObj : BaseDataObj {
        [JsonDataMember(Name = "bonus")]
        public int Bonus { get; set; }
        [JsonDataMember(Name = "countSuccess")]
        public int CountSuccess { get; set; }
        
        #region Public methods
        /// <summary>
        /// Debug dump with one field per line, starting with the type tag.
        /// </summary>
        public override string ToString() {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("[InvitedFriendsByTokensObj]");
            stringBuilder.AppendLine("Bonus: " + this.Bonus);
            stringBuilder.AppendLine("CountSuccess: " + this.CountSuccess);
            return stringBuilder.ToString();
        }
        #endregion 
    }
}
