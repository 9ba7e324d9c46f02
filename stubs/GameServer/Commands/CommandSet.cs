// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// A group of commands. Each handler runs with the state locked and returns the reply.
    /// </summary>
    public abstract class CommandSet
    {
        protected CommandSet(GameServerHost host)
        {
            Host = host;
        }

        protected GameServerHost Host { get; }

        protected ServerState State => Host.State;

        protected GameServerOptions Options => Host.Options;

        public abstract void Register(IDictionary<string, Func<ServerRequest, ServerReply>> commands);

        /// <summary>
        /// The user the request names, or null.
        /// </summary>
        protected UserAccount FindUser(ServerRequest request)
        {
            return State.FindUser(request.UserId);
        }

        /// <summary>
        /// Runs the handler for the request's user, or answers "unknown user".
        /// </summary>
        protected ServerReply WithUser(ServerRequest request, string cmd, Func<UserAccount, ServerReply> handler)
        {
            var user = FindUser(request);
            return user == null ? UnknownUser(cmd) : handler(user);
        }

        protected static ServerReply UnknownUser(string cmd)
        {
            return ServerReply.CommandError(cmd, "unknown user");
        }

        protected static JsonObject Element(string cmd)
        {
            return new JsonObject { ["cmd"] = cmd };
        }

        /// <summary>
        /// A reply of several elements; null ones are left out.
        /// </summary>
        protected static ServerReply Elements(params JsonNode[] elements)
        {
            return ServerReply.Json(JsonOut.Array(elements));
        }

        /// <summary>
        /// The request's values but "cmd", in their order, as a record keeps them.
        /// </summary>
        protected static List<KeyValuePair<string, string>> Fields(ServerRequest request)
        {
            return request.Values.Where(p => p.Key != "cmd").ToList();
        }

        protected void Credit(UserAccount user, long coins)
        {
            user.Balance += coins;
        }
    }
}
