/*
 * Fetches the player's rank ladder, rank status and rank rewards from the server, and puts the
 * parsed replies into user data, onto the Messenger bus, or both. Each of the three request
 * methods sends a parameterless command. Each handler first checks the response with
 * IsResponseValidStr, logs and returns if it is invalid, then deserializes the reply. Status is
 * published and stored in IUserData, and can open a rank-up dialog. The ladder is only stored, and
 * rewards are only published. Exceptions are logged and swallowed, so a failed reply leaves any
 * earlier IUserData value in place. RankLadderObj also offers a lookup of the reward entry for a
 * given rank.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    using System;

    using cyreno.SlotsClub.Common.U3D.CommonBase;
    using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
    using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
    using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;

    using BRIRENEX.Common.Core;
    using BRIRENEX.Common.Extensions;
    using BRIRENEX.Common.Logger.Base;
    using BRIRENEX.Common.Messaging;
    using BRIRENEX.Common.Modularity;
    using BRIRENEX.Common.Network.Commands;
    using BRIRENEX.Common.Network.Requests;
    using BRIRENEX.Common.Serialization;
    using BRIRENEX.Common.Serialization.Json;

    #region RankNetCommand
    /// <summary>
    /// Holds no state of its own. Every member is static and uses the request and validation
    /// helpers inherited from SlotsClubNetCommandBase.
    /// </summary>
    public class RankNetCommand : SlotsClubNetCommandBase
    {
        #region RequestRankLadder
        public static void RequestRankLadder()
        {
            BaseServerRequest request = CreateServerRequest("GetRankLadder");
            SendRequest(request);
        }
        #endregion

        #region RequestRankStatus
        public static void RequestRankStatus()
        {
            BaseServerRequest request = CreateServerRequest("GetRankStatus");
            SendRequest(request);
        }
        #endregion

        #region RequestRankRewards
        public static void RequestRankRewards()
        {
            BaseServerRequest request = CreateServerRequest("GetRankRewards");
            SendRequest(request);
        }
        #endregion

        #region Handle Response
        public static void HandleRankStatusResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "RankNetCommand::HandleRankStatusResponse");

            // check response
            string retError;
            bool isResponseValid = IsResponseValidStr(response, error, out retError);
            if (!isResponseValid)
            {
                LogHelper.LogError(LogOperationType.ServerRespose, retError);
                return;
            }

            try
            {
                RankStatusObj rankStatusObj = JsonSerializer.CreateDataObj<RankStatusObj>(response);
                // IsInitialized is true only when the Error text inherited from BaseDataObj is
                // null or empty. A reply that carries an error message is still published and
                // stored, but with IsInitialized false.
                rankStatusObj.IsInitialized = string.IsNullOrEmpty(rankStatusObj.Error);

                // The object is published before it is assigned to IUserData.RankStatus. Any
                // subscriber that reads RankStatus from user data while handling this message
                // still sees the previous object.
                Messenger.Default.Publish(rankStatusObj);

                IUserData userData = IocManager.Default.Resolve<IUserData>();
                userData.RankStatus = rankStatusObj;

                // The rank-up dialog opens at Normal priority, and only when the server sets
                // "rankup" in this reply.
                if (rankStatusObj.IsRankUp)
                {
                    Messenger.Default.Publish<BaseOpenDialogPayload>(new MemberRankUpOpenDialogPayload(DialogPriority.Normal));
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in " + "RankNetCommand::HandleRankStatusResponse" + "!\n", ex);
            }
        }

        public static void HandleRankLadderResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "RankNetCommand::HandleRankLadderResponse");

            // check response
            string retError;
            bool isResponseValid = IsResponseValidStr(response, error, out retError);
            if (!isResponseValid)
            {
                LogHelper.LogError(LogOperationType.ServerRespose, retError);
                return;
            }

            try
            {
                RankLadderObj rankLadderObj = JsonSerializer.CreateDataObj<RankLadderObj>(response);

                // Unlike rank status, the ladder is marked initialized without looking at Error.
                // Any reply that deserializes without throwing counts as initialized.
                rankLadderObj.IsInitialized = true;

                IUserData userData = IocManager.Default.Resolve<IUserData>();
                // The ladder is only stored in user data and is not published. Consumers have to
                // read IUserData.RankLadder.
                userData.RankLadder = rankLadderObj;
            }
            catch (Exception ex)
            {
                LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in " + "OnRankLadderEventPayload" + "!\n", ex);
            }
        }

        public static void HandleRankRewardsResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "RankNetCommand::HandleRankLadderResponse");

            // check response
            string retError;
            bool isResponseValid = IsResponseValidStr(response, error, out retError);
            if (!isResponseValid)
            {
                LogHelper.LogError(LogOperationType.ServerRespose, retError);
                return;
            }

            try
            {
                // Rewards are only published and are not stored in user data. A subscriber that is
                // not listening at this moment misses them.
                RankRewardsObj rankRewardsObj = JsonSerializer.CreateDataObj<RankRewardsObj>(response);
                Messenger.Default.Publish(rankRewardsObj);
            }
            catch (Exception ex)
            {
                LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in " + "RankNetCommand::HandleRankLadderResponse" + "!\n", ex);
            }
        }
        #endregion
    }
    #endregion

    #region RankRewardsObj
    /// <summary>
    /// Reward values for one rank. Several JSON keys contain spaces, such as "Hourly Bonus", and
    /// must match the server text exactly. The same shape is used for the elements of
    /// RankLadderObj.Rewards.
    /// </summary>
    [JsonDataContract]
    public class RankRewardsObj : BaseDataObj
    {
        public RankRewardsObj()
        {
        }

        [JsonDataMember(Name = "rank")]
        public int Rank { get; set; }

        [JsonDataMember(Name = "Hourly Bonus")]
        public int HourlyBonus { get; set; }

        [JsonDataMember(Name = "Gift Spin Bet")]
        public int GiftSpinBet { get; set; }

        [JsonDataMember(Name = "Status Point Multiplier")]
        public double StatusPointMultiplier { get; set; }

        [JsonDataMember(Name = "Coin Package Multiplier")]
        public double CoinPackageMultiplier { get; set; }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.AppendLine("[RankRewardsObj]");
            sb.AppendLine("Rank: " + this.Rank);
            sb.AppendLine("HourlyBonus: " + this.HourlyBonus);
            sb.AppendLine("GiftSpinBet: " + this.GiftSpinBet);
            sb.AppendLine("StatusPointMultiplier: " + this.StatusPointMultiplier);
            sb.AppendLine("CoinPackageMultiplier: " + this.CoinPackageMultiplier);

            return sb.ToString();
        }
    }
    #endregion

    #region RankStatusObj
    /// <summary>
    /// Current rank state. "nrp" fills NextRankPoints and "rankup" fills IsRankUp, which triggers
    /// the rank-up dialog.
    /// </summary>
    [JsonDataContract]
    public class RankStatusObj : BaseDataObj
    {
        public RankStatusObj()
        {
        }

        [JsonDataMember(Name = "type")]
        public int Type { get; set; }

        [JsonDataMember(Name = "points")]
        public int Points { get; set; }

        [JsonDataMember(Name = "rank")]
        public int Rank { get; set; }

        [JsonDataMember(Name = "rankup")]
        public bool IsRankUp { get; set; }

        [JsonDataMember(Name = "nrp")]
        public int NextRankPoints { get; set; }

        /// <summary>
        /// Not read from JSON. HandleRankStatusResponse sets it from the Error text after
        /// deserialization.
        /// </summary>
        [JsonDataMemberIgnore]
        public bool IsInitialized { get; set; }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.AppendLine("[RankStatusObj]");
            sb.AppendLine("IsInitialized: " + this.IsInitialized);
            sb.AppendLine("Type: " + this.Type);
            sb.AppendLine("Points: " + this.Points);
            sb.AppendLine("Rank: " + this.Rank);
            sb.AppendLine("IsRankUp: " + this.IsRankUp);
            sb.AppendLine("NextRankPoints: " + this.NextRankPoints);

            return sb.ToString();
        }
    }
    #endregion

    #region RankLadderObj
    [JsonDataContract]
    public class RankLadderObj : BaseDataObj
    {
        public RankLadderObj()
        {
        }

        [JsonDataMember(Name = "type")]
        public int Type { get; set; }

        [JsonDataMember(Name = "ladder")]
        public int[] Ladder { get; set; }

        [JsonDataMember(Name = "rewards")]
        public RankRewardsObj[] Rewards { get; set; }

        /// <summary>
        /// Not read from JSON. HandleRankLadderResponse sets it to true after a successful parse.
        /// </summary>
        [JsonDataMemberIgnore]
        public bool IsInitialized { get; set; }

        /// <summary>
        /// Scans Rewards in order and returns the first entry whose Rank equals the argument. It
        /// returns null when Rewards is null or empty, or when no entry matches. For example, with
        /// rewards for ranks 1, 2 and 3, asking for rank 4 gives null.
        /// </summary>
        public RankRewardsObj GetRewardByRank(int rank)
        {
            if (Rewards.IsNullOrEmpty())
                return null;

            foreach (var rankReward in Rewards)
            {
                if (rankReward.Rank == rank)
                    return rankReward;
            }

            return null;
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.AppendLine("[RankLadderObj]");
            sb.AppendLine("IsInitialized: " + this.IsInitialized);
            sb.AppendLine("Type: " + this.Type);

            sb.AppendLine("Ladder: ");
            // Values are written on one line with a comma after each one, including the last. A
            // ladder of 100 and 500 prints as "[100,500,]". Nothing follows the "Ladder: " line
            // when the array is null or empty.
            if (!Ladder.IsNullOrEmpty())
            {
                sb.Append("[");
                foreach (var ladder in Ladder)
                {
                    sb.Append(ladder + ",");
                }
                sb.AppendLine("]");
            }

            sb.AppendLine("Rewards: ");
            // Each reward is printed with RankRewardsObj.ToString, which adds its own header line
            // and fields.
            if (!Rewards.IsNullOrEmpty())
                foreach (var rankRewardsObj in Rewards)
                {
                    sb.AppendLine(rankRewardsObj.ToString());
                }

            return sb.ToString();
        }
    }
    #endregion
}
