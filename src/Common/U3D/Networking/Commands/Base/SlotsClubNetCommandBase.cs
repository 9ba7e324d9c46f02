/*
 * Base for the game's network commands. CreateServerRequest wraps NetCommandBase.CreateRequest and
 * stamps each request with the user's Uid and Sid, a version var and a cs var, each resolved from
 * IocManager at call time. IsResponseValid turns a transport error string into an error object of
 * the caller's result type. Derived commands build with CreateServerRequest, add their own vars,
 * send, then check the reply with IsResponseValid or IsResponseValidStr.
 */
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using System;
using System.Globalization;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands.Base
{
    public abstract class SlotsClubNetCommandBase : NetCommandBase
    {
        protected SlotsClubNetCommandBase()
        {
        }

        /// <summary>
        /// Fails only when errorServerResponse is non-empty. It then returns false with a new T
        /// whose Error is that text, or an "Empty response for [cmd] command was received" message
        /// if the body is also empty. With no error it returns true and a null out value, even for
        /// an empty body.
        /// </summary>
        protected static bool IsResponseValid<T>(string command, string serverResponse, string errorServerResponse, out T erroredResultObject) where T : BaseDataObj, new()
        {
            string errorMessage = string.Empty;

            if (!string.IsNullOrEmpty(errorServerResponse))
            {
                if (string.IsNullOrEmpty(serverResponse))
                {
                    errorMessage = string.Format("Empty response for [{0}] command was received", command);
                }
                else
                {
                    errorMessage = errorServerResponse;
                }

                erroredResultObject = new T();
                erroredResultObject.Error = errorMessage;

                return false;
            }

            erroredResultObject = null;

            return true;
        }

        public static BaseServerRequest CreateServerRequest(string cmd)
        {
            BaseServerRequest request = NetCommandBase.CreateRequest(cmd);

            // The three steps run in order inside one try. If one throws, the rest are skipped and
            // the request is still returned with whatever was set so far.
            try
            {
                SlotsClubNetCommandBase.AddBaseParams(request);
                SlotsClubNetCommandBase.AddClientVersionParam(request);
                SlotsClubNetCommandBase.AddSessionIdParam(request);
            }
            catch (Exception)
            {
            }

            return request;
        }

        private static void AddBaseParams(BaseServerRequest serverRequest)
        {
            IUserData _userData = IocManager.Default.Resolve<IUserData>();
            serverRequest.Uid = _userData.UserId;
            serverRequest.Sid = _userData.SignatureId;
        }

        private static void AddClientVersionParam(BaseServerRequest serverRequest)
        {
            var configManager = IocManager.Default.Resolve<IConfigurationManager>();
            string clientVersion = "0";

            // Any exception while reading the configuration chain leaves the version at "0". A
            // ClientVersion of 1.5 is sent as "1.5" whatever the current culture.
            try
            {
                clientVersion = configManager.ConfigurationData.AppConfigParameters.ClientVersion.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
            }

            serverRequest.AddSafeParamToVars("version", clientVersion);
        }

        private static void AddSessionIdParam(BaseServerRequest serverRequest)
        {
            var configManager = IocManager.Default.Resolve<IConfigurationManager>();
            serverRequest.AddSafeParamToVars("cs", configManager.Guid.ToString());
        }
    }
}
