/*
 * Turns the server's JSON replies about the player into data objects, stores them in shared
 * services resolved from IocManager.Default (IUserData, IMetricsData, ILobbyData), and tells the
 * rest of the client through Messenger.Default payloads. Each handler first checks the reply with
 * IsResponseValid, then parses the raw response again and acts only if that object has no error
 * flag. The user, level and machine handlers publish a failed LoginResponsePayload when anything
 * goes wrong. The machine handler publishes the successful one. The level and currency handlers
 * write into the BasicUserData that the user info handler stored, so that reply must be handled
 * first. The remaining types are JSON contracts, plus a comparer that matches friends by Id.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    using BRIRENEX.Common.Messaging;
    using U3D.CommonBase;
    using U3D.CommonBase.Logger;
    using U3D.Configuration;
    using U3D.Data.Interfaces;
    using U3D.InGamePayloads.BillingPayloads;
    using U3D.InGamePayloads.GeneralPayloads;
    using U3D.InGamePayloads.SocialPayloads;
    using U3D.InGamePayloads.TopBarPayloads;
    using U3D.Networking.Commands.Base;
    using BRIRENEX.Common.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using BRIRENEX.Common.Serialization.Json;
    using BRIRENEX.Common.Core;
    using BRIRENEX.Common.Modularity;
    using BRIRENEX.Common.Serialization;

    #region User Command

    /// <summary>
    /// Holds only static members. Every handler resolves its stores at call time, so the IocManager
    /// registrations must exist before any response arrives.
    /// </summary>
    public class UserDataNetCommand : SlotsClubNetCommandBase
    {
        // ***********************************************************************
        // Public Methods
        // ***********************************************************************

        #region Public Methods

        public static void ResetUser()
        {
            // Builds a "ResetUser" request, adds a "pw" variable through AddSafeParamToVars and
            // sends it through the base class.
            var request = CreateServerRequest("ResetUser");
            request.AddSafeParamToVars("pw", "YOUR_RESET_PASSWORD");
            SendRequest(request);
        }


        #endregion

        // ***********************************************************************
        // Response Handlers
        // ***********************************************************************

        #region Response Handlers

        public static void HandleUserInfoResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "UserDataNetCommand::HandleUserInfoResponse");
            BasicUserDataObj basicUserDataObj;
            LoginResponsePayload loginResponsePayload;
            // On a failed check only the Error of the object that IsResponseValid handed out is
            // logged. A failed LoginResponsePayload with empty ids is then published at the end.
            if (!IsResponseValid<BasicUserDataObj>(command, response, error, out basicUserDataObj))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, basicUserDataObj.Error);
                loginResponsePayload = new LoginResponsePayload(false, string.Empty, string.Empty, string.Empty, false);
            }
            else
            {
                try
                {
                    // The valid branch parses the raw response into a fresh object, replacing the
                    // out value. The error flag on this fresh object decides between storing and
                    // failing.
                    basicUserDataObj = JsonSerializer.CreateDataObj<BasicUserDataObj>(response);
                    if (basicUserDataObj.IsErroneous() == false)
                    {
                        // On success the object becomes the shared BasicUserData that the level
                        // and currency handlers later write into.
                        var userData = IocManager.Default.Resolve<IUserData>();
                        userData.BasicUserData = basicUserDataObj;

                        var metricsData = IocManager.Default.Resolve<IMetricsData>();
                        // The flag is the inverse of IsBuyer. A reply with isBuyer false marks the
                        // user as a first-time depositor.
                        metricsData.IsFirstTimeDeposit = !basicUserDataObj.IsBuyer;

                        LogHelper.Log(LogOperationType.Trace, userData.ToString());

                        // Success returns without publishing. Only the failure paths reach the
                        // publish at the end, so this handler never reports a completed login.
                        return;
                    }
                    loginResponsePayload = new LoginResponsePayload(false, string.Empty, string.Empty, string.Empty, false);
                }
                catch (Exception ex)
                {
                    LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in UserDataNetCommand::HandleUserInfoResponse!\n", ex);
                    loginResponsePayload = new LoginResponsePayload(false, string.Empty, string.Empty, string.Empty, false);
                }
            }
            // Reached only on failure: a rejected response, an object with its error flag set, or
            // an exception while parsing or storing.
            Messenger.Default.Publish(loginResponsePayload);
        }

        public static void HandleLevelInfoRespponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "UserDataNetCommand::HandleLevelInfoRespponse");
            Level levelObj;
            LoginResponsePayload loginResponsePayload;
            // Follows the same pattern as the user info handler. A rejected or erroneous reply
            // ends in a failed LoginResponsePayload.
            if (!IsResponseValid<Level>(command, response, error, out levelObj))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, levelObj.Error);
                loginResponsePayload = new LoginResponsePayload(false, string.Empty, string.Empty, string.Empty, false);
                LogHelper.Log(LogOperationType.Trace, "UserDataNetCommand::HandleLevelInfoRespponse->IsResponseValid");
            }
            else
            {
                try
                {
                    levelObj = JsonSerializer.CreateDataObj<Level>(response);
                    if (levelObj.IsErroneous() == false)
                    {
                        LogHelper.Log(LogOperationType.Trace, "UserDataNetCommand::HandleLevelInfoRespponse->IsErroneous");
                        var userData = IocManager.Default.Resolve<IUserData>();
                        // Writes into the BasicUserData stored by HandleUserInfoResponse. If that
                        // is still null, the NullReferenceException is caught below and a failed
                        // login is published.
                        userData.BasicUserData.UserLevelInfo = levelObj;
                        LogHelper.Log(LogOperationType.Trace, string.Format("Level info updated:\n{0}", userData));
                        // On success the Level object itself is published rather than a login
                        // payload.
                        Messenger.Default.Publish(levelObj);
                        return;
                    }
                    loginResponsePayload = new LoginResponsePayload(false, string.Empty, string.Empty, string.Empty, false);
                }
                catch (Exception ex)
                {
                    LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in UserDataNetCommand::HandleLevelInfoRespponse\n", ex);
                    loginResponsePayload = new LoginResponsePayload(false, string.Empty, string.Empty, string.Empty, false);
                }
            }
            Messenger.Default.Publish(loginResponsePayload);
        }

        public static void HandleMachineInfoResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "UserDataNetCommand::HandleMachineInfoResponse");
            MachinesObj machineObj;
            LoginResponsePayload loginResponsePayload;
            if (!IsResponseValid<MachinesObj>(command, response, error, out machineObj))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, machineObj.Error);
                loginResponsePayload = new LoginResponsePayload(false, string.Empty, string.Empty, string.Empty, false);
            }
            else
            {
                try
                {
                    machineObj = JsonSerializer.CreateDataObj<MachinesObj>(response);
                    if (machineObj.IsErroneous() == false)
                    {
                        var lobbyData = IocManager.Default.Resolve<ILobbyData>();
                        // The whole machines object replaces the lobby's ServerMachinesObj.
                        lobbyData.ServerMachinesObj = machineObj;
                        LogHelper.Log(LogOperationType.Trace, "machineObj:\n" + machineObj);

                        var userData = IocManager.Default.Resolve<IUserData>();
                        // The ids are read from IUserData as they stand when this reply arrives
                        // and are passed into the success payload.
                        var userId = userData.UserId;
                        var signatureId = userData.SignatureId;
                        // InitBillingEnginePayload is published before the successful
                        // LoginResponsePayload, so its subscribers run first. This is the one
                        // place in the class that reports a login as successful.
                        Messenger.Default.Publish(new InitBillingEnginePayload());
                        Messenger.Default.Publish(new LoginResponsePayload(true, userId, signatureId, string.Empty, false));
                        return;
                    }
                    loginResponsePayload = new LoginResponsePayload(false, string.Empty, string.Empty, string.Empty, false);
                }
                catch (Exception ex)
                {
                    LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in UserDataNetCommand::HandleMachineInfoResponse!\n", ex);
                    loginResponsePayload = new LoginResponsePayload(false, string.Empty, string.Empty, string.Empty, false);
                }
            }
            Messenger.Default.Publish(loginResponsePayload);
        }

        public static void HandleUserCurrencyInfoResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "UserDataNetCommand::HandleUserCurrencyInfoResponse");
            UserCurrencyObj userCurrencyObj;
            // Unlike the login handlers, every failure here is only logged, and no payload tells
            // subscribers that the currency update was missed.
            if (!IsResponseValid<UserCurrencyObj>(command, response, error, out userCurrencyObj))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, userCurrencyObj.Error);
            }
            else
            {
                try
                {
                    userCurrencyObj = JsonSerializer.CreateDataObj<UserCurrencyObj>(response);
                    // The extra null check covers a parse that yields no object. A null reply is
                    // skipped silently instead of throwing.
                    if (userCurrencyObj != null && userCurrencyObj.IsErroneous() == false)
                    {
                        LogHelper.Log(LogOperationType.Trace, "userCurrencyObj:\n" + userCurrencyObj);
                        var userData = IocManager.Default.Resolve<IUserData>();
                        userData.UserCurrency = userCurrencyObj;
                        // The gift spin count is copied into BasicUserData so both stores agree. A
                        // null BasicUserData throws here, and the exception is caught and logged.
                        userData.BasicUserData.GiftSpins = userCurrencyObj.GiftSpins;
                        Messenger.Default.Publish(new GiftSpinsUpdatedPayload(userData.BasicUserData.GiftSpins));
                        // The sync runs once per request of the flag. Clearing it afterwards means
                        // the next currency reply only updates UserCurrency and the gift spins,
                        // unless something sets the flag again.
                        if (userData.IsUpdateNewCurrency == true)
                        {
                            userData.SyncUserDataWithCurrency();
                            Messenger.Default.Publish(new MoneySyncPayload(true));
                            userData.IsUpdateNewCurrency = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in UserDataNetCommand::HandleUserCurrencyInfoResponse!\n", ex);
                }
            }
        }

        public static void HandleUserFriendsInfoResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "UserDataNetCommand::HandleUserFriendsInfoResponse");
            ClubFriendsObj clubFriendsObj;
            // As with currency, failures are only logged, and the stored friends stay as they
            // were.
            if (!IsResponseValid<ClubFriendsObj>(command, response, error, out clubFriendsObj))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, clubFriendsObj.Error);
            }
            else
            {
                try
                {
                    clubFriendsObj = JsonSerializer.CreateDataObj<ClubFriendsObj>(response);
                    if (clubFriendsObj != null && clubFriendsObj.IsErroneous() == false)
                    {
                        LogHelper.Log(LogOperationType.Trace, "ClubFriendsObj:\n" + clubFriendsObj);
                        var userData = IocManager.Default.Resolve<IUserData>();
                        // The same list instance goes into AppFriends and into UpdateAppFriends. A
                        // reply without "friends" passes null to both.
                        userData.AppFriends = clubFriendsObj.Friends;
                        userData.GiftableFriendsData.UpdateAppFriends(clubFriendsObj.Friends);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in UserDataNetCommand::HandleUserFriendsInfoResponse!\n", ex);
                }
            }
        }

        #endregion
    }

    #endregion

    //***********************************************************************
    // Public Classes - Response Obj
    //***********************************************************************

    #region User Currency Data Object

    [JsonDataContract]
    public class UserCurrencyObj : BaseDataObj
    {
        // ***********************************************************************
        // JsonSerializerBehavior:
        // ***********************************************************************

        #region Json Properties

        [JsonDataMember(Name = "money")]
        public long Money { get; set; }

        /// <summary>
        /// These keys also appear, with the same names, in BasicUserDataObj: money, currency,
        /// rankPoints, lvl, xp and fs.
        /// </summary>
        [JsonDataMember(Name = "currency")]
        public int Currency { get; set; }

        [JsonDataMember(Name = "rankPoints")]
        public int RankPoints { get; set; }

        [JsonDataMember(Name = "lvl")]
        public int Level { get; set; }

        [JsonDataMember(Name = "xp")]
        public long Xp { get; set; }

        /// <summary>
        /// "fs" is the gift spin count that HandleUserCurrencyInfoResponse copies into
        /// BasicUserData.GiftSpins.
        /// </summary>
        [JsonDataMember(Name = "fs")]
        public int GiftSpins { get; set; }

        #endregion

        /// <summary>
        /// Writes one "Name: value" line per field under a header. The handler uses it for trace
        /// logs.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[UserCurrencyObj]");
            sb.AppendLine("Money: " + Money);
            sb.AppendLine("Currency: " + Currency);
            sb.AppendLine("RankPoints: " + RankPoints);
            sb.AppendLine("Level: " + Level);
            sb.AppendLine("Xp: " + Xp);
            sb.AppendLine("GiftSpins: " + GiftSpins);
            return sb.ToString();
        }
    }

    #endregion

    #region Basic User Data Object

    /// <summary>
    /// Reply to the user info request. It carries balances, limits and flags, plus a nested Level
    /// that the level handler can later replace.
    /// </summary>
    [JsonDataContract]
    public class BasicUserDataObj : BaseDataObj
    {
        // ***********************************************************************
        // Members:
        // ***********************************************************************
        // name of the square picture address ("http://graph.facebook.com/{0}/picture?type=square") in the remote config's urls
        private const string FacebookImgUrl = "FacebookPicture";

        /// <summary>
        /// Cache for ImgUrl. The empty starting value means the URL has not been built yet.
        /// </summary>
        private string _imgUrl = string.Empty;

        // ***********************************************************************
        // JsonSerializerBehavior:
        // ***********************************************************************

        #region Json Properties

        [JsonDataMember(Name = "money")]
        public long UserMoney { get; set; }

        [JsonDataMember(Name = "currency")]
        public int UserCurrency { get; set; }

        [JsonDataMember(Name = "rankPoints")]
        public int RankPoints { get; set; }

        [JsonDataMember(Name = "fs")]
        public int GiftSpins { get; set; }

        [JsonDataMember(Name = "fullName")]
        public string FullName { get; set; }

        /// <summary>
        /// This property is built on first read, not read from JSON. UserId is expected as
        /// "network:id". For example, with "N:12345", where N equals the configured
        /// AuthLoginFacebookNetwork, it gives the square picture URL for 12345, from the remote config. An id with no colon
        /// or more than one colon, or another network, gives an empty string.
        /// </summary>
        [JsonDataMemberIgnore]
        public string ImgUrl
        {
            // Only a non-empty result is cached. For an id of another network, or one without
            // exactly two parts, the configuration is read again on every access, and each call
            // returns empty.
            get
            {
                if (_imgUrl.IsNullOrEmpty())
                {
                    var userSignatureArray = UserId.Split(new[] { ':' });
                    if (userSignatureArray.Length == 2)
                    {
                        var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
                        var facebookNetwork = configurationManager.ConfigurationData.AppConfigParameters.AuthLoginFacebookNetwork;
                        var network = userSignatureArray[0];
                        if (network == facebookNetwork)
                        {
                            // The URL named by FacebookImgUrl is used as a format string, with {0}
                            // replaced by the part after the colon.
                            _imgUrl = string.Format(configurationManager.ConfigurationData.RemoteAppDataConfig.Urls.UrlsByName(FacebookImgUrl), userSignatureArray[1]);
                        }
                    }
                }
                return _imgUrl;
            }
        }

        [JsonDataMember(Name = "id")]
        public string UserId { get; set; }

        [JsonDataMember(Name = "xp")]
        public long UserExperience { get; set; }

        [JsonDataMember(Name = "lvl")]
        public int UserCurrentLevel { get; set; }

        [JsonDataMember(Name = "maxLines")]
        public int MaxLines { get; set; }

        [JsonDataMember(Name = "maxBetPerLine")]
        public int MaxBetPerLine { get; set; }

        [JsonDataMember(Name = "maxBonus")]
        public int MaxBonus { get; set; }

        /// <summary>
        /// A nested "level" object. HandleLevelInfoRespponse overwrites this property when a level
        /// reply arrives.
        /// </summary>
        [JsonDataMember(Name = "level")]
        public Level UserLevelInfo { get; set; }

        /// <summary>
        /// HandleUserInfoResponse stores the inverse of this flag as IsFirstTimeDeposit.
        /// </summary>
        [JsonDataMember(Name = "isBuyer")]
        public bool IsBuyer { get; set; }

        [JsonDataMember(Name = "isAdmin")]
        public bool IsAdmin { get; set; }

        #endregion   

        // ***********************************************************************
        // Public Methods:
        // ***********************************************************************

        #region Public Methods

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[BasicUserDataObj]");
            sb.AppendLine("UserMoney: " + UserMoney);
            sb.AppendLine("UserCurrency: " + UserCurrency);
            sb.AppendLine("RankPoints: " + RankPoints);
            sb.AppendLine("GiftSpins: " + GiftSpins);
            sb.AppendLine("FullName: " + FullName);
            sb.AppendLine("UserId: " + UserId);
            sb.AppendLine("UserExperience: " + UserExperience);
            sb.AppendLine("UserCurrentLevel: " + UserCurrentLevel);
            sb.AppendLine("MaxLines: " + MaxLines);
            sb.AppendLine("MaxBetPerLine: " + MaxBetPerLine);
            sb.AppendLine("MaxBonus: " + MaxBonus);
            sb.AppendLine("IsBuyer: " + IsBuyer);
            sb.AppendLine("IsAdmin: " + IsAdmin);
            // The nested level text is appended only when the reply included one.
            if (UserLevelInfo != null)
            {
                sb.AppendLine(UserLevelInfo.ToString());
            }
            return sb.ToString();
        }

        #endregion
    }

    #endregion

    #region User Level Data Object

    /// <summary>
    /// Pairs the current and the next level. HandleLevelInfoRespponse stores it into BasicUserData
    /// and publishes it.
    /// </summary>
    [JsonDataContract]
    public class Level : BaseDataObj
    {
        // ***********************************************************************
        // JsonSerializerBehavior:
        // ***********************************************************************

        #region Json Properties

        [JsonDataMember(Name = "lvl")]
        public LevelInfoObj CurrentLevel { get; set; }

        [JsonDataMember(Name = "nextLvl")]
        public LevelInfoObj NextLevel { get; set; }

        #endregion       

        /// <summary>
        /// A missing part is skipped. With neither part present, only the "[Level]" header is
        /// returned.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[Level]");
            if (CurrentLevel != null)
            {
                sb.AppendLine(CurrentLevel.ToString());
            }
            if (NextLevel != null)
            {
                sb.AppendLine(NextLevel.ToString());
            }
            return sb.ToString();
        }
    }

    #endregion


    #region User Friends Data Object

    /// <summary>
    /// Wrapper for the friends reply. Its list is handed on unchanged to IUserData.
    /// </summary>
    [JsonDataContract]
    public class ClubFriendsObj : BaseDataObj
    {
        // ***********************************************************************
        // JsonSerializerBehavior:
        // ***********************************************************************

        #region Json Properties

        [JsonDataMember(Name = "friends")]
        public List<ClubFriendObj> Friends { get; set; }

        #endregion


        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[ClubFriendsObj]");
            sb.AppendLine("Friends:");
            // A null or empty list prints only the headers, and null entries are skipped. For
            // example, [a, null, b] prints two friend blocks.
            if (Friends.IsNullOrEmpty() == false)
            {
                for (var i = 0; i < Friends.Count; i++)
                {
                    var friend = Friends[i];
                    if (friend == null)
                    {
                        continue;
                    }
                    sb.AppendLine(friend.ToString());
                }
            }
            return sb.ToString();
        }
    }

    #endregion

    // ***********************************************************************
    // Public Classes - Friends Data
    // ***********************************************************************

    #region Club Friend Object

    [JsonDataContract]
    public class ClubFriendObj
    {
        [JsonDataMember(Name = "id")]
        public string Id { get; set; }

        [JsonDataMember(Name = "lvl")]
        public int Level { get; set; }

        [JsonDataMember(Name = "fn")]
        public string FullName { get; set; }

        [JsonDataMember(Name = "img")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// The raw "llt" number is stored as is, with no conversion here.
        /// </summary>
        [JsonDataMember(Name = "llt")]
        public long LastLoginTimeSecs { get; set; }

        /// <summary>
        /// May be absent from the JSON, so ToString checks it for null before printing.
        /// </summary>
        [JsonDataMember(Name = "gifts_collected")]
        public GiftsCollected GiftsCollected { get; set; }

        /// <summary>
        /// Not read from JSON. It stays 0 until other code assigns it.
        /// </summary>
        [JsonDataMemberIgnore]
        public long ClubCoinsBonus { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine("[ClubFriendObj]");
            sb.AppendLine("Id: " + Id);
            sb.AppendLine("Level: " + Level);
            sb.AppendLine("FullName: " + FullName);
            sb.AppendLine("ImageUrl: " + ImageUrl);
            sb.AppendLine("LastLoginTime: " + LastLoginTimeSecs);
            if (GiftsCollected != null)
            {
                sb.AppendLine(GiftsCollected.ToString());
            }

            return sb.ToString();
        }
    }

    #endregion

    #region Gifts Collected Object

    /// <summary>
    /// Two flags read from the capitalized keys "Coins" and "FreeSpins".
    /// </summary>
    [JsonDataContract]
    public class GiftsCollected
    {
        [JsonDataMember(Name = "Coins")]
        public bool IsCoinsGifted { get; set; }

        [JsonDataMember(Name = "FreeSpins")]
        public bool IsSpinsGifted { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[GiftsCollected]");
            sb.AppendLine("IsCoinsGifted: " + IsCoinsGifted);
            sb.AppendLine("IsSpinsGifted: " + IsSpinsGifted);

            return sb.ToString();
        }
    }

    #endregion

    #region Club Friend Id Comparer

    /// <summary>
    /// Treats two friends as the same when their Ids match, whatever their other fields. This lets
    /// sets and Distinct drop duplicate friends.
    /// </summary>
    public class ClubFriendIdComparer : IEqualityComparer<ClubFriendObj>
    {
        public bool Equals(ClubFriendObj a, ClubFriendObj b)
        {
            // The same reference, including two nulls, counts as equal. A single null is never
            // equal to a non-null friend.
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;

            // String == compares ordinally and is case-sensitive, so "Ab" and "ab" count as
            // different friends.
            return a.Id == b.Id;
        }

        public int GetHashCode(ClubFriendObj socialFriend)
        {
            // The hash is built from Id alone, matching Equals, so friends with the same Id always
            // share a hash code.
            var socialHashCode = socialFriend.Id.GetHashCode();
            return socialHashCode;
        }
    }

    #endregion
}
