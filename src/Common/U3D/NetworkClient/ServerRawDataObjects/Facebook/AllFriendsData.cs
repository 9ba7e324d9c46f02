/*
 * Maps a Facebook friends response: the JSON array under "data" becomes a list of
 * SocialFriendDataObject entries. Any fields shared with other Facebook responses come from
 * BaseFacebookResponseData.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook.Base;
using cyreno.SlotsClub.Common.U3D.Social.Common;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook
{
  [JsonDataContract]
  public class AllFriendsData : BaseFacebookResponseData
  {
    [JsonDataMember(Name = "data")]
    public List<SocialFriendDataObject> SocialFriendsList { get; set; }
  }
}
