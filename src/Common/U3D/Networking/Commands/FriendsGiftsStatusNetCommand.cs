/*
 * Asks the server which friends have already been sent a gift of a given type, then passes the
 * answer on. RequestFriendsGiftsStatus sends FriendsGiftStatus with the numeric gift type and the
 * access token. HandleFriendsGiftsStatusResponse parses the reply into FriendsGiftStatusObj,
 * attaches the raw JSON, hands the object to IUserData.UpdateGiftableFriends and publishes it
 * through the Messenger. FriendsGiftStatusObj builds its GiftedMembers map lazily from that raw
 * JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class FriendsGiftsStatusNetCommand : SlotsClubNetCommandBase
    {
        public static void RequestFriendsGiftsStatus(SocialRequestType giftType, bool allFriends, string accessToken)
        {
            LogHelper.Log(LogOperationType.Trace, "FriendsGiftsStatusNetCommand::RequestFriendsGiftsStatus");

            var req = CreateServerRequest("FriendsGiftStatus");

            req.AddSafeParamToVars("type", ((int)giftType).ToString());
            req.AddSafeParamToVars("accToken", accessToken);

            // The flag is sent only when true; for false the allFriends parameter is left out of
            // the request, not sent as 0.
            if(allFriends)
            {
                req.AddSafeParamToVars("allFriends", "1");
            }

            SendRequest(req);
        }

        public static void HandleFriendsGiftsStatusResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "FriendsGiftsStatusNetCommand::HandleFriendsGiftsStatusResponse");
            FriendsGiftStatusObj friendsGiftStatusObj;
            if (!IsResponseValid<FriendsGiftStatusObj>(command, response, error, out friendsGiftStatusObj))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, friendsGiftStatusObj.Error);
            }
            else
            {
                try
                {
                    // The reply is deserialized a second time here, and the result replaces the
                    // object that the validity check produced.
                    friendsGiftStatusObj = JsonSerializer.CreateDataObj<FriendsGiftStatusObj>(response);

                    if (friendsGiftStatusObj != null)
                    {
                        // Set before the object is handed to IUserData, so GiftedMembers is built
                        // from this raw JSON the first time it is read.
                        friendsGiftStatusObj.JsonDataOrigin = JsonSerializer.CreateDataObj(response);
                        var userData = IocManager.Default.Resolve<IUserData>();
                        userData.UpdateGiftableFriends(friendsGiftStatusObj);
                    }


                }
                catch (Exception ex)
                {
                    LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in " +
                        "FriendsGiftsStatusNetCommand::HandleFriendsGiftsStatusResponse!\n", ex);

                    // After an exception the partly built object is replaced by one that carries
                    // only an error text, so subscribers still get a message.
                    friendsGiftStatusObj = new FriendsGiftStatusObj()
                    {
                        Error = "There was an exception in " +
                        "FriendsGiftsStatusNetCommand::HandleFriendsGiftsStatusResponse!\n"
                    };
                }
            }


            // Every path reaches this line (an invalid reply, a null parse result, an exception or
            // success), so the published object may be null or may carry an Error.
            Singleton<IMessenger, Messenger>.Default.Publish<FriendsGiftStatusObj>(friendsGiftStatusObj);
        }
    }

    [JsonDataContract]
    public class FriendsGiftStatusObj : BaseDataObj
    {
        [JsonDataMemberIgnore]
        private Dictionary<string, string> _giftedMembers;

        [JsonDataMember(Name = "type")]
        public int Type
        {
            get;
            set;
        }

        [JsonDataMemberIgnore]
        public JsonData JsonDataOrigin
        {
            get;
            set;
        }

        /// <summary>
        /// Built on first read and then cached. While JsonDataOrigin is null it returns null
        /// without caching, so a read after JsonDataOrigin is set still builds the map. Only the
        /// first element of the sent array is used, and each key of that object maps to the string
        /// form of its value; for "sent":[{"11":1,"22":0}] the map gets keys 11 and 22. A missing
        /// or empty sent array gives an empty map.
        /// </summary>
        [JsonDataMemberIgnore]
        public Dictionary<string, string> GiftedMembers
        {
            get
            {
                if (_giftedMembers == null && JsonDataOrigin != null)
                {
                    _giftedMembers = new Dictionary<string, string>();
                    if (JsonDataOrigin.Map.Contains("sent"))
                    {
                        var sentJsonArr = JsonDataOrigin["sent"];
                        if (sentJsonArr.IsArray && sentJsonArr.Count > 0)
                        {
                            // get first item of the "sent" JsonArray
                            var giftedFriendsJsonObj = sentJsonArr[0];
                            foreach (DictionaryEntry kv in (IDictionary)giftedFriendsJsonObj)
                            {
                                _giftedMembers.Add((string)kv.Key, kv.Value.ToString());
                            }
                        }
                    }
                }



                return _giftedMembers;
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine("[FriendsGiftStatusObj]");

            sb.AppendLine("Type: " + Type);

            sb.AppendLine("GiftedMembers:");

            // A null map, which comes from a missing JsonDataOrigin, prints the header with no
            // entries.
            if (!GiftedMembers.IsNullOrEmpty())
            {
                foreach (var kv in GiftedMembers)
                {
                    sb.AppendLine(kv.Key + ": " + kv.Value);
                }
            }

            return sb.ToString();
        }
    }
}
