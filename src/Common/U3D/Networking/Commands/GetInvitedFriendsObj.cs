/*
 * Holds the server's invited-friends data for the GetInvitedFriends command. The JSON mapping
 * fills CoinsPerFriend and InvitedIds, but it skips AllFriends. AllFriends is built on demand from
 * the raw JsonData stored in JsonDataOrigin. JsonDataOrigin has to be assigned before AllFriends
 * is read the first time; until then the getter returns null and caches nothing. ToString prints
 * both collections for trace logs, and reading AllFriends there can trigger the lazy build.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
    //<doc>
    //    <description>Invited friends info</description>
    //    <usage>
    //        <objectDefinition>
    //            <type>data object</type>
    //            <name>GetInvitedFriendsObj</name>
    //            <parent>BaseDataObj</parent>
    //            <filename>IConsultantsInfo.cs</filename>
    //            <serializable>true</serializable>
    //        </objectDefinition>
    //        <package>
    //            <network>
    //                <outgoing>
    //                    <parameter>
    //                        <description>Invited friends info is set with GetInvitedFriends command</description>
    //                    </parameter>
    //                </outgoing>
    //            </network>
    //        </package>
    //    </usage>
    //</doc>    
    
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    
    using BRIRENEX.Common.Extensions;
    using BRIRENEX.Common.Serialization.Json;
    
    using cyreno.SlotsClub.Common.U3D.CommonBase;
    
    
    [JsonDataContract]
    public class GetInvitedFriendsObj : BaseDataObj {
        [JsonDataMember(Name = "coinsPerFriend")]
        public int CoinsPerFriend { get; set; }
        [JsonDataMember(Name = "invitedIds")]
        public List<string> InvitedIds { get; set; }
    
        /// <summary>
        /// Cache for AllFriends. Once it is built it is never rebuilt, so assigning a different
        /// JsonDataOrigin afterwards has no effect on it.
        /// </summary>
        [JsonDataMemberIgnore]
        private Dictionary<string, string> _allFriends = null;
        [JsonDataMemberIgnore]
        public Dictionary<string, string> AllFriends {
            get {
                // Both conditions are needed. With no origin set, the getter returns null and
                // leaves the cache empty, so a later read after the origin is assigned still
                // builds the dictionary.
                if (_allFriends == null && JsonDataOrigin != null) {
                    _allFriends = new Dictionary<string, string>();
                    // When the raw data has no "allFriends" key, an empty dictionary is cached.
                    // From then on, reads return empty, not null.
                    if (JsonDataOrigin.Map.Contains("allFriends")) {
                        var friendsData = JsonDataOrigin["allFriends"];
                        // The value is treated as a map. Each key is cast to string and each value
                        // is stored through ToString, so {"allFriends":{"a1":"Ann"}} yields the
                        // entry "a1" → "Ann".
                        foreach (DictionaryEntry friendsJson in (IDictionary)friendsData) {
                            _allFriends.Add((string)friendsJson.Key, friendsJson.Value.ToString());
                        }
                    }
                }
                return _allFriends;
            }
        }
        [JsonDataMemberIgnore]
        public JsonData JsonDataOrigin { get; set; }
    
        #region Public methods
        public override string ToString() {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("[GetInvitedFriendsObj]");
            stringBuilder.AppendLine("CoinsPerFriend: " + this.CoinsPerFriend);
            stringBuilder.AppendLine("InvitedIds:");
            if (!InvitedIds.IsNullOrEmpty()) {
                foreach (var invitedId in InvitedIds) {
                    stringBuilder.AppendLine("invitedId: " + invitedId);
                }
            }
            stringBuilder.AppendLine("AllFriends:");
            // This property read is what builds the dictionary on first use. Null and empty both
            // print only the header line.
            if (!AllFriends.IsNullOrEmpty()) {
                foreach (var friendsInfo in AllFriends) {
                    stringBuilder.AppendLine(friendsInfo.Key + ": " + friendsInfo.Value);
                }
            }
            return stringBuilder.ToString();
        }
        #endregion 
    }
}
