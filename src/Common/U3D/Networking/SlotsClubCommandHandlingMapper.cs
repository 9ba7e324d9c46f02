/*
 * Dispatches a server response to the handler registered for its command name. The handlers come
 * from a dictionary passed to the constructor and kept by reference.
 */
using System;
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Network.Interfaces;

namespace cyreno.SlotsClub.Common.U3D.Networking
{
    public class SlotsClubCommandHandlingMapper : INetworkCommandHandlingMapper
    {
        private readonly IDictionary<string, Action<string, string, string>> _networkCommandHandlers;

        public SlotsClubCommandHandlingMapper(IDictionary<string, Action<string, string, string>> handlersList)
        {
            // A null table becomes an empty one, so CanHandle then returns false for every command
            // and Handle only logs.
            _networkCommandHandlers = handlersList ?? new Dictionary<string, Action<string, string, string>>();
        }

        public bool CanHandle(string command)
        {
            return _networkCommandHandlers.ContainsKey(command);
        }

        public void Handle(string command, string rawNetworkResponse, string error)
        {
            // Unknown commands are logged to the console and to a file and then dropped, instead
            // of throwing from the dictionary indexer.
            if (!CanHandle(command))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, "Handler for command " + command + " doesn't exists", LogTarget.Console | LogTarget.File);
                return;
            }

            var commandHandler = _networkCommandHandlers[command];
            commandHandler(command, rawNetworkResponse, error);
        }
    }
}
