// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Logs and analytics: user logs, exception logs and system info (UserTrace), critical client
    /// errors and billing failures, analytics events (MixpanelEvent and the Mixpanel track and
    /// engage posts), shares; plus the bundle list. Each is kept for tests to read back
    /// (<see cref="GameServerHost.UserLogs"/>, <see cref="GameServerHost.ClientErrors"/>,
    /// <see cref="GameServerHost.AnalyticsEvents"/>). None needs a signed-in user.
    /// </summary>
    public sealed class LogCommands : CommandSet
    {
        public LogCommands(GameServerHost host) : base(host)
        {
        }

        public override void Register(IDictionary<string, Func<ServerRequest, ServerReply>> commands)
        {
            commands["CMD_USER_LOG"] = r => Record(State.UserLogs, r, "CMD_USER_LOG");
            commands["CMD_USER_EXCEPTION_LOG"] = r => Record(State.UserLogs, r, "CMD_USER_EXCEPTION_LOG");
            commands["CMD_SYSTEM_INFO"] = r => Record(State.UserLogs, r, "CMD_SYSTEM_INFO");
            commands["CriticalClientError"] = r => Record(State.ClientErrors, r, "CriticalClientError");
            commands["LogBillingFailure"] = r => Record(State.ClientErrors, r, "LogBillingFailure");
            commands["MixpanelEvent"] = r => Record(State.AnalyticsEvents, r, "MixpanelEvent");
            commands["CMD_SHARE_ACTION"] = r => Record(State.AnalyticsEvents, r, "CMD_SHARE_ACTION");
            commands["CMD_MIXPANEL"] = Mixpanel;
            commands["CMD_REQUEST_BUNDLE_JSON"] = Bundles;
        }

        private ServerReply Record(List<RecordedEntry> list, ServerRequest request, string cmd)
        {
            if (cmd != "MixpanelEvent" && !request.Has("data") && !request.Has("error_msg") && !request.Has("params") && !request.Has("errMsg"))
            {
                return ServerReply.CommandError(cmd, "nothing to record");
            }
            list.Add(new RecordedEntry(cmd, request.UserId, Fields(request), State.Now));
            return ServerReply.Json(Element(cmd));
        }

        /// <summary>
        /// A Mixpanel track or engage post: "data" is base64 JSON, kept decoded as "json" too.
        /// Mixpanel answers "1" for an accepted event and "0" otherwise.
        /// </summary>
        private ServerReply Mixpanel(ServerRequest request)
        {
            var data = request.Get("data");
            string json;
            try
            {
                json = Encoding.UTF8.GetString(Convert.FromBase64String(data ?? string.Empty));
                JsonNode.Parse(json);
            }
            catch (Exception e) when (e is FormatException || e is System.Text.Json.JsonException)
            {
                return ServerReply.Plain("0", 400);
            }
            var fields = Fields(request);
            fields.Add(new KeyValuePair<string, string>("endpoint", request.Path.TrimStart('/')));
            fields.Add(new KeyValuePair<string, string>("json", json));
            State.AnalyticsEvents.Add(new RecordedEntry("CMD_MIXPANEL", request.UserId, fields, State.Now));
            return ServerReply.Plain("1");
        }

        /// <summary>
        /// The bundle list the client asks for at "Bundles" + platform/version/file: the platform,
        /// and no bundles (the stand-in serves none).
        /// </summary>
        private ServerReply Bundles(ServerRequest request)
        {
            var rest = request.Path.Substring(Math.Min(request.Path.Length, GameServerHost.BundlesPath.Length)).Trim('/');
            var platform = rest.Split('/').FirstOrDefault();
            if (string.IsNullOrEmpty(platform))
            {
                return ServerReply.BadRequest("no platform in path", "CMD_REQUEST_BUNDLE_JSON");
            }
            return ServerReply.Json(new JsonObject { ["platform"] = platform, ["bundles"] = new JsonArray() });
        }
    }
}
