/*
 * Builds and sends server and picture requests for a Unity client. The constructor creates a
 * holder GameObject and stores, once each, the command mapper, the servlet address provider, a
 * fallback response handler and a table of timeouts per command. CreateRequest asks the provider
 * for the servlet of a command. SendRequest logs the request, looks up its timeout and adds a new
 * ServerRequestTask component to the holder, sending replies to the given method or to the
 * fallback handler. CanHandle and Handle pass commands on to the mapper.
 */
using System;

using BRIRENEX.Common.Network.Interfaces;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Extensions;

using UnityEngine;

using System.Text;
using System.Collections.Generic;

namespace BRIRENEX.Common.Network.Core
{
    public class NetworkClientCore : INetworkClientCore
    {
        /// <summary>
        /// Timeout in seconds, used when the table has no entry for the command or the lookup
        /// throws.
        /// </summary>
        private const float DefaultTimeoutSec = 30;

        /// <summary>
        /// Once-only flags: each Init method sets its flag and throws InvalidOperationException if
        /// its flag is already set.
        /// </summary>
        private bool _commandHandlingMapperInitialized;
        private bool _servletAddressProviderInitialized;

        private INetworkCommandHandlingMapper _commandHandlingMapper;
        private IServletAddressProvider _servletAddressProvider;
        private IPrimaryServerResponseHandler _primaryServerResponseHandler;

        /// <summary>
        /// Shared host object; every SendRequest call adds one more ServerRequestTask component to
        /// it.
        /// </summary>
        private readonly GameObject _requestsHolder;
        /// <summary>
        /// Maps command names to timeouts in seconds. A null table makes the lookup in
        /// TimeoutByCommand throw, and the default is then used.
        /// </summary>
        private readonly IDictionary<string, float> CommandTimeoutDic;

        public NetworkClientCore(INetworkCommandHandlingMapper commandHandlingMapper, IServletAddressProvider provider, IPrimaryServerResponseHandler primaryServerResponseHandler, IDictionary<string, float> timeouts)
        {
            // Each instance creates its own holder object, so tasks from different clients are
            // kept apart.
            _requestsHolder = new GameObject("NetworkRequestsHolder");

            // The mapper and provider are stored through the Init methods, which set the once-only
            // flags. Null values are accepted and stored as given.
            InitCommandHandlingMapper(commandHandlingMapper);
            InitServletAddressProvider(provider);

            _primaryServerResponseHandler = primaryServerResponseHandler;

            CommandTimeoutDic = timeouts;
        }

        public INetworkCommandHandlingMapper CommandHandlingMapper
        {
            get
            {
                return _commandHandlingMapper;
            }
        }

        public IServletAddressProvider ServletAddressProvider
        {
            get
            {
                return _servletAddressProvider;
            }
        }

        private void InitCommandHandlingMapper(INetworkCommandHandlingMapper mapper)
        {
            if (_commandHandlingMapperInitialized)
            {
                throw new InvalidOperationException("Command handling mapper already initialized");
            }

            _commandHandlingMapper = mapper;

            _commandHandlingMapperInitialized = true;
        }

        private void InitServletAddressProvider(IServletAddressProvider provider)
        {
            if (_servletAddressProviderInitialized)
            {
                throw new InvalidOperationException("Servlet address provider already initialized");
            }

            _servletAddressProvider = provider;

            _servletAddressProviderInitialized = true;
        }

        #region public methods

        /// <summary>
        /// Sends a request to download a picture by the given URL.
        /// Adds a PictureRequestTask component to the callback object,
        /// which calls the callback action with the downloaded Texture2D.
        /// </summary>
        /// <param name="pictureUrl">URL of the picture to download.</param>
        /// <param name="callbackObject">The object, which Component Task sends requests from.</param>
        /// <param name="callbackAction">The action, that will be called when the request returns a handled picture.</param>
        /// <param name="isToOptimizePicture">flag to optimize the picture</param>
        public void SendPictureRequest(string pictureUrl, GameObject callbackObject, Action<Texture2D> callbackAction, bool isToOptimizePicture = true)
        {
            // The task component is added to callbackObject rather than the shared holder, so it
            // is destroyed along with that object.
            var task = callbackObject.AddComponent<PictureRequestTask>();
            task.Send(pictureUrl, callbackAction, isToOptimizePicture);
        }

        /// <summary>
        /// Sends the Server Request.
        /// Result and error strings are sent to the ResponseMethod,
        /// or to the primary server response handler when no method is given.
        /// Adds a ServerRequestTask component to the requests holder object.
        /// </summary>
        public void SendRequest(BaseServerRequest serverRequest, Action<string, string, string> responseMethod, int maxRetries = 0, bool isFireAndForget = false)
        {
            LogRequest(serverRequest, serverRequest.Servlet);
            
            // The timeout is chosen by command name. For example, a command missing from the table
            // gets 30 seconds.
            var requestTimeout = TimeoutByCommand(serverRequest.Cmd);
            var serverTask = _requestsHolder.AddComponent<ServerRequestTask>();

            // Callers may pass null to have the primary handler's HandleServerResponse receive the
            // command, the result and the error.
            if (responseMethod == null)
                responseMethod = _primaryServerResponseHandler.HandleServerResponse;

            serverTask.Send(serverRequest.Cmd, serverRequest.Servlet, serverRequest.Vars, responseMethod, requestTimeout, maxRetries, isFireAndForget);
        }

        #endregion

        private float TimeoutByCommand(string requestCommand)
        {
            var timeOutSec = DefaultTimeoutSec;
            try
            {
                // ContainsKey is checked before indexing to avoid KeyNotFoundException. Any
                // exception, such as one from a null table or a null key, is swallowed, and the
                // default is returned.
                if (CommandTimeoutDic.ContainsKey(requestCommand))
                {
                    timeOutSec = CommandTimeoutDic[requestCommand];
                }
            }
            catch (Exception)
            {
            }
            return timeOutSec;
        }

        private void LogRequest(BaseServerRequest serverRequest, string servlet)
        {
            if (serverRequest == null)
                return;

            var logStr = new StringBuilder();

            // The log is a header naming the command, then the servlet, then one line per
            // variable. For example, the variables {a: 1} add the line "a = 1".
            logStr.AppendLine(string.Format("##### Server Request - {0} #####", serverRequest.Cmd));
            logStr.AppendLine(servlet);

            if (!serverRequest.Vars.IsNullOrEmpty())
            {
                foreach (var pair in serverRequest.Vars)
                {
                    var line = string.Format("{0} = {1}", pair.Key, pair.Value);
                    logStr.AppendLine(line);
                }
            }

            Debug.Log(logStr.ToString()); 
        }

        public bool CanHandle(string command)
        {
            // With no mapper, no command is reported as handled. Handle does no such check, so it
            // throws on a null mapper.
            if (_commandHandlingMapper == null)
                return false;

            return _commandHandlingMapper.CanHandle(command);
        }
            
        public void Handle(string command, string serverResponse, string error)
        {
            _commandHandlingMapper.Handle(command, serverResponse, error);
        }

        public BaseServerRequest CreateRequest(string cmd)
        {
            // The request is set up with the servlet that the provider gives for cmd.
            // GetServletByCommand below does the same lookup without building a request.
            var request = new BaseServerRequest(cmd);

            var servlet = _servletAddressProvider.GetServletByCommand(cmd);
            request.Initialize(servlet);

            return request;
        }

        public string GetServletByCommand(string cmd)
        {
            return _servletAddressProvider.GetServletByCommand(cmd);
        }
    }
}
