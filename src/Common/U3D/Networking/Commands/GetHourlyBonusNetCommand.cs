/*
 * Requests the hourly bonus state from the server and records it. GetHourlyBonus sends a
 * GetHourlyBonus request with no parameters. HandleGetHourlyBonusResponse checks the reply,
 * deserializes it into GetHourlyBonusObj, stores it on IUserData and publishes it through the
 * Messenger.
 */
using System;
using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logger;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class GetHourlyBonusNetCommand : SlotsClubNetCommandBase
    {

        public static void GetHourlyBonus()
        {
            LogHelper.Log(LogOperationType.Trace, "GetHourlyBonusNetCommand::GetHourlyBonus");
            var req = CreateServerRequest("GetHourlyBonus");

            SendRequest(req);
        }

        public static void HandleGetHourlyBonusResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "GetHourlyBonusNetCommand::HandleGetHourlyBonusResponse");

            string errorMsg;
            // An invalid reply is logged and dropped; the stored HourlyBonusObj keeps its previous
            // value and nothing is published.
            if (!IsResponseValidStr(response, error, out errorMsg))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, errorMsg);
                return;
            }

            try
            {
                var getHourlyBonusObj = JsonSerializer.CreateDataObj<GetHourlyBonusObj>(response);

                // A null parse result likewise leaves IUserData unchanged and publishes nothing.
                if (getHourlyBonusObj != null)
                {
                    var userData = IocManager.Default.Resolve<IUserData>();
                    // Stored before publishing, so subscribers that read IUserData.HourlyBonusObj
                    // in response see the new object.
                    userData.HourlyBonusObj = getHourlyBonusObj;

                    Singleton<IMessenger, Messenger>.Default.Publish<GetHourlyBonusObj>(getHourlyBonusObj);

                    LogHelper.Log(LogOperationType.Trace, getHourlyBonusObj.ToString());
                }
            }
            catch (Exception ex)
            {
                // Exceptions from parsing, storing or publishing are logged here; if one is thrown
                // after the store, IUserData already holds the new object.
                LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in " +
                    "HandleGetHourlyBonusResponse!\n", ex);
            }
        }
    }

    /// <summary>
    /// Fields are bound to the timeToHourlyBonus and amount keys as ints, and ToString prints both
    /// for the trace log.
    /// </summary>
    [JsonDataContract]
    public class GetHourlyBonusObj : BaseDataObj
    {
        [JsonDataMember(Name = "timeToHourlyBonus")]
        public int TimeToHourlyBonus
        {
            get;
            set;
        }

        [JsonDataMember(Name = "amount")]
        public int Amount
        {
            get;
            set;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine("[GetHourlyBonusObj]");

            sb.AppendLine("TimeToHourlyBonus: " + TimeToHourlyBonus);
            sb.AppendLine("Amount: " + Amount);

            return sb.ToString();
        }
    }
}
