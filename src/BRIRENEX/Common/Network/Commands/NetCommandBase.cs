using System;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Interfaces;
using BRIRENEX.Common.Network.Requests;

namespace BRIRENEX.Common.Network.Commands
{
    /// <summary>
    /// Base of the network commands: creates and sends requests through the INetworkClientCore
    /// registered in IocManager.Default.
    /// </summary>
    public abstract class NetCommandBase
    {
        protected NetCommandBase()
        {
        }

        /// <summary>
        /// A request for the command, pointed at the URL that the servlet address provider gives
        /// for it.
        /// </summary>
        public static BaseServerRequest CreateRequest(string cmd)
        {
            return NetworkClientCore.CreateRequest(cmd);
        }

        /// <summary>
        /// Sends the request. The reply goes to responseMethod as (command, response, error), or
        /// to the primary server response handler when responseMethod is null.
        /// </summary>
        public static void SendRequest(BaseServerRequest request, Action<string, string, string> responseMethod = null, int maxRetries = 0, bool isFireAndForget = false)
        {
            NetworkClientCore.SendRequest(request, responseMethod, maxRetries, isFireAndForget);
        }

        /// <summary>
        /// False when there is error text or the response is empty; the message is then the error
        /// text. True otherwise, with the response itself as the message.
        /// </summary>
        public static bool IsResponseValidStr(string response, string error, out string message)
        {
            if (!string.IsNullOrEmpty(error))
            {
                message = error;
                return false;
            }

            if (string.IsNullOrEmpty(response))
            {
                message = "Empty response was received";
                return false;
            }

            message = response;
            return true;
        }

        private static INetworkClientCore NetworkClientCore
        {
            get
            {
                return IocManager.Default.Resolve<INetworkClientCore>();
            }
        }
    }
}
