/*
 * Wraps the user-picture reply. The payload carries the inherited error and cancel fields plus a
 * UserPicturePayloadData, which holds a PictureData under "data" with the URL, width and height.
 */
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook.Base;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook
{
    [JsonDataContract]
    public class UserPictureDataPayload : BaseFacebookResponseData
    {
        public UserPictureDataPayload(UserPicturePayloadData userPictureData)
        {
            UserPictureData = userPictureData;
        }

        /// <summary>
        /// Has no JSON key attribute and a private setter, so the constructor is the place where
        /// this value is set.
        /// </summary>
        public UserPicturePayloadData UserPictureData { get; private set; }
    }

    [JsonDataContract]
    public class UserPicturePayloadData
    {
        [JsonDataMember(Name = "data")]
        public PictureData Data { get; set; }
    }

    [JsonDataContract]
    public class PictureData
    {
        [JsonDataMember(Name = "url")]
        public string PictureUrl { get; set; }

        [JsonDataMember(Name = "width")]
        public int Width { get; set; }

        [JsonDataMember(Name = "height")]
        public int Height { get; set; }
    }
}
