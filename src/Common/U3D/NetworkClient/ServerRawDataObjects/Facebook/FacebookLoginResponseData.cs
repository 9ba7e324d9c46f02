/*
 * Holds the Facebook login reply: the login flag, user id, access token and its expiry as text,
 * plus the inherited error and cancel fields. ToString writes one field per line but never writes
 * the token's value.
 */
using System.Text;
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook.Base;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook
{
    [JsonDataContract]
    public class FacebookLoginResponseData : BaseFacebookResponseData
    {
        [JsonDataMember(Name = "is_logged_in")]
        public bool IsLoggedIn { get; set; }

        [JsonDataMember(Name = "user_id")]
        public string UserId { get; set; }

        [JsonDataMember(Name = "access_token")]
        public string AccessToken { get; set; }

        [JsonDataMember(Name = "access_token_expires_at")]
        public string AccessTokenExpiresAt { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[FacebookLoginResponseData]");
            sb.AppendLine("IsLoggedIn = " + IsLoggedIn);
            sb.AppendLine("UserId = " + UserId);
            // Only "<empty>" or "<set>" is written here, so the text this method returns never
            // holds the access token itself.
            sb.AppendLine("AccessToken = " + (string.IsNullOrEmpty(AccessToken) ? "<empty>" : "<set>"));
            sb.AppendLine("AccessTokenExpiresAt = " + AccessTokenExpiresAt);
            return sb.ToString();
        }
    }
}
