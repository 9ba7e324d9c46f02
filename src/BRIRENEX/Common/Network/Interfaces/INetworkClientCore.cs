using System;
using BRIRENEX.Common.Network.Requests;
using UnityEngine;

namespace BRIRENEX.Common.Network.Interfaces
{
    /// <summary>
    /// The network client: builds and sends server requests and picture downloads, and hands
    /// replies to the handler registered for their command.
    /// </summary>
    public interface INetworkClientCore
    {
        INetworkCommandHandlingMapper CommandHandlingMapper { get; }

        IServletAddressProvider ServletAddressProvider { get; }

        void SendPictureRequest(string pictureUrl, GameObject callbackObject, Action<Texture2D> callbackAction, bool isToOptimizePicture = true);

        /// <summary>
        /// With no response method, the reply goes to the primary server response handler.
        /// </summary>
        void SendRequest(BaseServerRequest serverRequest, Action<string, string, string> responseMethod = null, int maxRetries = 0, bool isFireAndForget = false);

        bool CanHandle(string command);

        void Handle(string command, string serverResponse, string error);

        BaseServerRequest CreateRequest(string cmd);

        string GetServletByCommand(string cmd);
    }
}
