/*
 * Fetches the piggy bank offer from the server and records it. GetPiggyBank sends a request with
 * no parameters. HandleGetPiggyBankResponse checks the reply, deserializes it into
 * GetPiggyBankObj, stores it on IUserData.PiggyBankObj and then publishes it through the
 * Messenger. Nothing is published for an invalid reply, a null parse result or an exception; the
 * first and last are logged, and a null result is ignored.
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
    public class GetPiggyBankNetCommand : SlotsClubNetCommandBase
    {

        public static void GetPiggyBank()
        {
            var req = CreateServerRequest("GetPiggyBank");

            SendRequest(req);
        }

        public static void HandleGetPiggyBankResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "GetPiggyBankNetCommand::HandleGetPiggyBankResponse");

            string errorMsg;
            if (!IsResponseValidStr(response, error, out errorMsg))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, errorMsg);

                return;
            }

            try
            {
                var getPiggyBankObj = JsonSerializer.CreateDataObj<GetPiggyBankObj>(response);

                if(getPiggyBankObj != null)
                {
                    var userData = IocManager.Default.Resolve<IUserData>();
                    // Stored before publishing so that subscribers reading IUserData see the new
                    // object; an exception after this line still leaves it stored.
                    userData.PiggyBankObj = getPiggyBankObj;

                    Singleton<IMessenger, Messenger>.Default.Publish<GetPiggyBankObj>(getPiggyBankObj);

                    LogHelper.Log(LogOperationType.Trace, getPiggyBankObj.ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogException(LogOperationType.ServerRespose, "There was an exception in " +
                    "HandleGetPiggyBankResponse!\n", ex);
            }
        }
    }

    [JsonDataContract]
    public class GetPiggyBankObj : BaseDataObj
    {
        [JsonDataMember(Name = "amount")]
        public int Amount
        {
            get;
            set;
        }

        /// <summary>
        /// The JSON key is package, but the value is exposed as ProductId.
        /// </summary>
        [JsonDataMember(Name = "package")]
        public string ProductId
        {
            get;
            set;
        }

        /// <summary>
        /// Read from the price key as a whole int.
        /// </summary>
        [JsonDataMember(Name = "price")]
        public int PriceInCents
        {
            get;
            set;
        }

        /// <summary>
        /// Excluded from serialization, so after parsing both this and PiggyBankTotalAmount stay 0
        /// until other code sets them.
        /// </summary>
        [JsonDataMemberIgnore]
        public int PiggyBankDelta
        {
            get;
            set;
        }

        [JsonDataMemberIgnore]
        public int PiggyBankTotalAmount
        {
            get;
            set;
        }

        /// <summary>
        /// Prints only Amount and PriceInCents; ProductId and the two unserialized totals are left
        /// out of the log text.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine("[GetPiggyBankObj]");

            sb.AppendLine("Amount: " + Amount);
            sb.AppendLine("PriceInCents: " + PriceInCents);

            return sb.ToString();
        }
    }
}
