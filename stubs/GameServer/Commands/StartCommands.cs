// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Start and sign-in: the remote config, Auth / FacebookAuth, the guest-to-Facebook sync,
    /// and Login, answered as the array of elements the client expects (GetMachines, whose handler
    /// reports the login as done, near the end; no "Login" element, which the client reads as a
    /// failure).
    /// </summary>
    public sealed class StartCommands : CommandSet
    {
        public StartCommands(GameServerHost host) : base(host)
        {
        }

        public override void Register(IDictionary<string, Func<ServerRequest, ServerReply>> commands)
        {
            commands["CMD_REMOTE_CONFIG"] = RemoteConfig;
            commands["Auth"] = r => Auth(r, "Auth");
            commands["FacebookAuth"] = r => Auth(r, "FacebookAuth");
            commands["IsSyncNeeded"] = IsSyncNeeded;
            commands["SyncGuest"] = SyncGuest;
            commands["Login"] = Login;
            commands["Redirect"] = r => ServerReply.CommandError("Redirect", "no redirect pending");
        }

        /// <summary>
        /// The remote config names this server's own URLs for every name the client looks up.
        /// </summary>
        private ServerReply RemoteConfig(ServerRequest request)
        {
            var urls = new JsonArray();
            foreach (var pair in Host.RemoteUrls())
            {
                urls.Add(new JsonObject { ["Name"] = pair.Key, ["Url"] = pair.Value });
            }
            var minVersion = Options.MinVersion;
            var clientVersion = Math.Max(Options.ClientVersion, minVersion);
            var config = new JsonObject
            {
                ["cmd"] = "CMD_REMOTE_CONFIG",
                ["TraceLevel"] = 0,
                ["IsDebugMode"] = false,
                ["popupBuyDialog"] = Options.PopupBuyDialog,
                ["special_sale"] = Options.SpecialSale,
                ["is_sales_layer_enabled"] = false,
                ["TimeZone"] = JsonOut.Float(0),
                ["ServerTime"] = JsonOut.Float(Math.Floor((State.Now - DateTime.UnixEpoch).TotalSeconds)),
                ["ClientVersion"] = JsonOut.Float(clientVersion),
                ["MinVersion"] = JsonOut.Float(minVersion),
                ["Urls"] = new JsonObject { ["UrlItems"] = urls },
                ["Multiplier"] = Options.InvalidConfig ? 0 : 1,
                ["DuringMaintenance"] = Options.Maintenance,
                ["MaintenanceImage"] = Options.Maintenance ? Host.BaseUrl + "/images/maintenance.png" : string.Empty,
            };
            return ServerReply.Json(config);
        }

        /// <summary>
        /// Signs in by "n" (network) and "id": the first sign-in of an identity makes a new user.
        /// The reply names this server as the game host ("request").
        /// </summary>
        private ServerReply Auth(ServerRequest request, string cmd)
        {
            var network = request.Get("n");
            var id = request.Get("id");
            if (string.IsNullOrEmpty(network) || string.IsNullOrEmpty(id))
            {
                return ServerReply.BadRequest("missing n or id", cmd);
            }
            var user = State.FindByIdentity(network + ":" + id) ?? State.CreateUser(network, id, Options);
            user.Signature = State.NewSignature();

            float clientVersion;
            var updateAvailable = float.TryParse(request.Get("v"), NumberStyles.Float, CultureInfo.InvariantCulture, out clientVersion)
                && clientVersion < Math.Max(Options.ClientVersion, Options.MinVersion);

            var reply = new JsonObject
            {
                ["cid"] = user.Cid,
                ["scsig"] = user.Signature,
                ["encryptedCid"] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(user.Cid)),
                ["new_player"] = user.IsNewPlayer,
                ["update_available"] = updateAvailable,
                ["request"] = Host.BaseUrl,
            };
            return ServerReply.Json(reply);
        }

        /// <summary>
        /// A sync is needed when the device's guest has an account and the Facebook identity has
        /// none yet: the guest's progress then moves to the Facebook identity.
        /// </summary>
        private ServerReply IsSyncNeeded(ServerRequest request)
        {
            var gid = request.Get("gid");
            var fid = request.Get("fid");
            if (string.IsNullOrEmpty(gid) || string.IsNullOrEmpty(fid))
            {
                return ServerReply.BadRequest("missing gid or fid", "IsSyncNeeded");
            }
            var guest = State.FindByIdentity(gid);
            var facebook = State.FindByIdentity(fid);
            var reply = Element("IsSyncNeeded");
            reply["isSyncNeeded"] = guest != null && facebook == null;
            return ServerReply.Json(reply);
        }

        /// <summary>
        /// Binds the Facebook identity "fbid" to the guest account the request signs in as.
        /// </summary>
        private ServerReply SyncGuest(ServerRequest request)
        {
            var guest = FindUser(request);
            if (guest == null)
            {
                return UnknownUser("SyncGuest");
            }
            var fbid = request.Get("fbid");
            var colon = fbid == null ? -1 : fbid.IndexOf(':');
            if (colon <= 0 || colon == fbid.Length - 1)
            {
                return ServerReply.CommandError("SyncGuest", "bad fbid");
            }
            var user = State.FindByIdentity(fbid);
            if (user == null)
            {
                user = guest;
                State.CidByIdentity[fbid] = guest.Cid;
                guest.Network = fbid.Substring(0, colon);
                guest.NetworkId = fbid.Substring(colon + 1);
            }
            user.Signature = State.NewSignature();
            var reply = Element("SyncGuest");
            reply["uid"] = user.Cid;
            reply["sid"] = user.Signature;
            reply["host"] = Host.BaseUrl;
            return ServerReply.Json(reply);
        }

        /// <summary>
        /// GetUserInfo first (the level and currency handlers write into what it sets), GetMachines
        /// after the rest (its handler reports the login as done) and GetJackpots last (it needs
        /// the machines).
        /// </summary>
        private ServerReply Login(ServerRequest request)
        {
            var user = FindUser(request);
            if (user == null)
            {
                var failure = Element("Login");
                failure["error"] = "unknown user";
                return Elements(failure);
            }
            var reply = Elements(
                ReplyElements.UserInfo(user),
                ReplyElements.LevelInfo(user),
                ReplyElements.UserCurrency(user),
                ReplyElements.Friends(user, Host.BaseUrl),
                ReplyElements.InitParams(),
                new JsonObject { ["cmd"] = "GetAbTests", ["tests"] = new JsonArray() },
                ReplyElements.BonusPotStatus(user),
                ReplyElements.ReplenishStatus(State, user),
                ReplyElements.AdminMessages(user),
                ReplyElements.AdminDeposits(user),
                ReplyElements.PurchaseBonuses(user),
                user.HotSymbols.Count > 0 ? ReplyElements.HotSymbols(user) : null,
                ReplyElements.Machines(State, user),
                ReplyElements.Jackpots(State, user));
            user.IsNewPlayer = false;
            return reply;
        }
    }
}
