// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>
    /// The stand-in game server on 127.0.0.1: it serves the remote config (at
    /// <see cref="RemoteConfigPath"/>), whose URLs all name this server, the game servlets
    /// (/slot/..., /events/...) and the other services, computing every answer from the request
    /// and its in-memory state. Requests may be GET with a query or POST with a form; repeated
    /// keys are kept. The command is the "cmd" value, or what the path stands for.
    /// Tests use it in-process: <see cref="Start"/> with port 0 takes a free port, and the public
    /// members below read what the client sent and stand in for the store (<see cref="MarkPaid"/>)
    /// and the operators. The same hooks answer over HTTP under /admin/ for tests that run the
    /// server as its own process.
    /// </summary>
    public sealed class GameServerHost : IDisposable
    {
        #region Paths

        public const string RemoteConfigPath = "/remoteconfig";
        public const string AuthPath = "/auth/guest";
        public const string FacebookAuthPath = "/auth/facebook";
        public const string SyncPath = "/auth/sync";
        public const string UserTracePath = "/log/user";
        public const string PackagesPath = "/store/packages";
        public const string SpecialPackagesPath = "/store/special";
        public const string VerifyPath = "/store/verify";
        public const string HistoryPath = "/store/history";
        public const string FetchPath = "/social/fetch";
        public const string RequestsPath = "/social/requests";
        public const string SharePath = "/social/share";
        public const string BundlesPath = "/bundles";
        public const string NotificationRegisterPath = "/notify/register";
        public const string NotifyChannelPath = "/notify/channel";
        public const string AboutPath = "/docs/about";
        public const string SupportPath = "/docs/support";
        public const string RateUsPath = "/docs/rate-us";
        public const string AdminPath = "/admin/";

        /// <summary>
        /// The servlet of each game-server command, as the client's address provider has it.
        /// </summary>
        public static readonly IDictionary<string, string> ServletOf = new Dictionary<string, string>
        {
            { "spin", "/slot/Spin" },
            { "GetPiggyBank", "/slot/Lobby" },
            { "GetBonusPotStatus", "/slot/Lobby" },
            { "CollectBonusPot", "/slot/Lobby" },
            { "CollectFireBonus", "/slot/Lobby" },
            { "GetPurchases", "/slot/Lobby" },
            { "CollectPurchase", "/slot/Lobby" },
            { "ConsumeMobilePurchase", "/slot/Lobby" },
            { "GetJackpots", "/slot/Lobby" },
            { "LogBillingFailure", "/slot/Lobby" },
            { "Login", "/slot/Lobby" },
            { "SyncGuest", "/slot/Lobby" },
            { "Redirect", "/slot/Lobby" },
            { "CollectHourlyBonus", "/slot/Lobby" },
            { "GetHourlyBonus", "/slot/Lobby" },
            { "CollectAdminDeposit", "/slot/Lobby" },
            { "InviteFriends", "/slot/Social" },
            { "GetInvitedFriends", "/slot/Social" },
            { "GetInvitableFriends", "/slot/Social" },
            { "InvitedFriendsByTokens", "/slot/Social" },
            { "FriendsGiftStatus", "/slot/Gifts" },
            { "CollectGifts", "/slot/Gifts" },
            { "ReplenishCoins", "/slot/Gifts" },
            { "GetReplenishCoinsStatus", "/slot/Gifts" },
            { "GetPromo", "/slot/Gifts" },
            { "CriticalClientError", "/events/ClientError" },
            { "MixpanelEvent", "/events/EventLog" },
            { "SetGiftSpin", "/slot/Reload" },
            { "ResetUser", "/slot/Reload" },
            { "SetUserXpLevel", "/slot/Reload" },
            { "CollectPurchaseBonus", "/slot/Sales" },
            { "SentGifts", "/slot/Ranks" },
            { "GetRankStatus", "/slot/Ranks" },
            { "GetRankLadder", "/slot/Ranks" },
            { "GetRankRewards", "/slot/Ranks" },
            { "GetNewMachineDialogStatus", "/slot/Survey" },
            { "NewMachineDialogSeen", "/slot/Survey" },
        };

        /// <summary>
        /// The command a servlet stands for when the request names none (a servlet that serves
        /// several commands needs "cmd").
        /// </summary>
        private static readonly IDictionary<string, string> ServletDefault = new Dictionary<string, string>
        {
            { "/slot/Spin", "spin" },
            { "/events/ClientError", "CriticalClientError" },
            { "/events/EventLog", "MixpanelEvent" },
        };

        /// <summary>
        /// The commands served at each remote-config URL; the first is the one a request without
        /// "cmd" means.
        /// </summary>
        private static readonly IDictionary<string, string[]> ServicePaths = new Dictionary<string, string[]>
        {
            { RemoteConfigPath, new[] { "CMD_REMOTE_CONFIG" } },
            { AuthPath, new[] { "Auth" } },
            { FacebookAuthPath, new[] { "FacebookAuth" } },
            { SyncPath, new[] { "IsSyncNeeded" } },
            { UserTracePath, new[] { "CMD_USER_LOG", "CMD_USER_EXCEPTION_LOG", "CMD_SYSTEM_INFO" } },
            { PackagesPath, new[] { "CMD_PURCHASE_PACKAGES" } },
            { SpecialPackagesPath, new[] { "CMD_PURCHASE_PACKAGES" } },
            { VerifyPath, new[] { "ReceiptVerification" } },
            { HistoryPath, new[] { "CMD_PURCHASE_HISTORY" } },
            { FetchPath, new[] { "CMD_FETCH_REQUEST" } },
            { RequestsPath, new[] { "deleteFBrequest" } },
            { SharePath, new[] { "CMD_SHARE_ACTION" } },
            { NotificationRegisterPath, new[] { "NotificationChannel" } },
            { "/track", new[] { "CMD_MIXPANEL" } },
            { "/engage", new[] { "CMD_MIXPANEL" } },
        };

        /// <summary>
        /// A 1×1 transparent PNG, served for every picture URL the server names.
        /// </summary>
        private static readonly byte[] Pixel = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        #endregion

        private readonly Dictionary<string, Func<ServerRequest, ServerReply>> _commands = new Dictionary<string, Func<ServerRequest, ServerReply>>();
        private HttpListener _listener;
        private Task _acceptLoop;

        public GameServerHost(GameServerOptions options = null)
        {
            Options = options ?? new GameServerOptions();
            State = new ServerState(Options.Seed);
            new StartCommands(this).Register(_commands);
            new PlayCommands(this).Register(_commands);
            new EconomyCommands(this).Register(_commands);
            new SocialCommands(this).Register(_commands);
            new LogCommands(this).Register(_commands);
        }

        public GameServerOptions Options { get; }

        public ServerState State { get; }

        /// <summary>
        /// Where each handled request is reported (the console program prints them); null for none.
        /// </summary>
        public Action<string> Log { get; set; }

        public int Port { get; private set; }

        /// <summary>
        /// "http://127.0.0.1:PORT", with no trailing "/" (the client appends servlet paths to it).
        /// </summary>
        public string BaseUrl => "http://127.0.0.1:" + Port;

        public string RemoteConfigUrl => BaseUrl + RemoteConfigPath;

        #region Start and stop

        /// <summary>
        /// Starts listening on 127.0.0.1 at Options.Port; port 0 takes a free port.
        /// </summary>
        public void Start()
        {
            if (_listener != null)
            {
                throw new InvalidOperationException("Already started");
            }
            var attempts = Options.Port == 0 ? 20 : 1;
            for (var attempt = 1; ; attempt++)
            {
                var port = Options.Port == 0 ? FreePort() : Options.Port;
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                    if (attempt >= attempts)
                    {
                        throw;
                    }
                    continue;
                }
                _listener = listener;
                Port = port;
                break;
            }
            _acceptLoop = Task.Run(AcceptLoop);
        }

        public void Dispose()
        {
            var listener = _listener;
            if (listener == null)
            {
                return;
            }
            _listener = null;
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
            try
            {
                _acceptLoop?.Wait(TimeSpan.FromSeconds(5));
            }
            catch (AggregateException)
            {
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        #endregion

        #region Test hooks

        /// <summary>
        /// The store stand-in was paid for this receipt: ReceiptVerification now accepts it, for
        /// the given product. Only tests call this, in-process: no request can mark a receipt paid.
        /// </summary>
        public void MarkPaid(string receipt, string productId)
        {
            if (string.IsNullOrEmpty(receipt) || string.IsNullOrEmpty(productId))
            {
                throw new ArgumentException("receipt and productId are needed");
            }
            lock (State.Sync)
            {
                State.PaidReceipts[receipt] = productId;
            }
        }

        /// <summary>
        /// Makes a new receipt token, already paid for the product, for a test to hand to the
        /// store stand-in as the receipt of its next purchase.
        /// </summary>
        public string IssuePaidReceipt(string productId)
        {
            var receipt = "paid-" + Guid.NewGuid().ToString("N");
            MarkPaid(receipt, productId);
            return receipt;
        }

        /// <summary>
        /// A gift from a friend (type 1 coins, 2 gift spins) waits for the user.
        /// </summary>
        public void AddGift(string userId, string fromId, string fromName, int type)
        {
            lock (State.Sync)
            {
                RequireUser(userId).Gifts.Add(new GiftRequest
                {
                    Id = State.NewGiftId(),
                    FromId = fromId,
                    FromName = fromName ?? fromId,
                    Type = type,
                    Created = State.Now,
                });
            }
        }

        public int AddAdminDeposit(string userId, long amount, string message)
        {
            lock (State.Sync)
            {
                var deposit = new AdminDeposit { Id = State.NewDepositId(), Amount = amount, Message = message ?? string.Empty };
                RequireUser(userId).AdminDeposits.Add(deposit);
                return deposit.Id;
            }
        }

        public void AddAdminMessage(string userId, string title, string subTitle, string text, string imageUrl = null)
        {
            lock (State.Sync)
            {
                RequireUser(userId).AdminMessages.Add(new AdminMessage { Title = title, SubTitle = subTitle, Text = text, ImageUrl = imageUrl });
            }
        }

        /// <summary>
        /// Moves the server's clock on (hourly bonus, replenish window).
        /// </summary>
        public void AdvanceClock(TimeSpan by)
        {
            lock (State.Sync)
            {
                State.AdvanceClock(by);
            }
        }

        /// <summary>
        /// The next request of this command is answered with a Redirect element that sends the
        /// client back here with the same parameters.
        /// </summary>
        public void RedirectNext(string cmd)
        {
            lock (State.Sync)
            {
                State.PendingRedirects.Add(cmd);
            }
        }

        /// <summary>
        /// The user signs in elsewhere: the session the client holds ends, and the next game
        /// request signed with it is answered with a ClientSession element as well.
        /// </summary>
        public void EndSession(string userId, string message)
        {
            lock (State.Sync)
            {
                var user = RequireUser(userId);
                user.EndedSessions[user.Signature] = message ?? string.Empty;
                user.Signature = State.NewSignature();
            }
        }

        public long BalanceOf(string userId)
        {
            lock (State.Sync)
            {
                return RequireUser(userId).Balance;
            }
        }

        public IReadOnlyList<string> ReceivedCommands => Snapshot(State.ReceivedCommands);

        /// <summary>
        /// CMD_USER_LOG, CMD_USER_EXCEPTION_LOG and CMD_SYSTEM_INFO, in arrival order.
        /// </summary>
        public IReadOnlyList<RecordedEntry> UserLogs => Snapshot(State.UserLogs);

        /// <summary>
        /// CriticalClientError and LogBillingFailure.
        /// </summary>
        public IReadOnlyList<RecordedEntry> ClientErrors => Snapshot(State.ClientErrors);

        /// <summary>
        /// MixpanelEvent, CMD_MIXPANEL (track / engage, with the decoded "json") and CMD_SHARE_ACTION.
        /// </summary>
        public IReadOnlyList<RecordedEntry> AnalyticsEvents => Snapshot(State.AnalyticsEvents);

        /// <summary>
        /// NotificationChannel: the devices' push registrations (token, did, v, ...), in arrival order.
        /// </summary>
        public IReadOnlyList<RecordedEntry> NotificationChannels => Snapshot(State.NotificationChannels);

        private IReadOnlyList<T> Snapshot<T>(List<T> list)
        {
            lock (State.Sync)
            {
                return list.ToList();
            }
        }

        private UserAccount RequireUser(string userId)
        {
            var user = State.FindUser(userId);
            if (user == null)
            {
                throw new ArgumentException("Unknown user " + userId);
            }
            return user;
        }

        #endregion

        #region Requests

        /// <summary>
        /// Every URL name the client looks up in the remote config, with this server's URL for it.
        /// </summary>
        public IList<KeyValuePair<string, string>> RemoteUrls()
        {
            var b = BaseUrl;
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("AuthServer", b + AuthPath),
                new KeyValuePair<string, string>("FacebookAuthServer", b + FacebookAuthPath),
                new KeyValuePair<string, string>("IsSyncNeeded", b + SyncPath),
                new KeyValuePair<string, string>("UserTrace", b + UserTracePath),
                new KeyValuePair<string, string>("LoyaltyPurchasePackages", b + PackagesPath),
                new KeyValuePair<string, string>("SpecialSalePurchasePackages", b + SpecialPackagesPath),
                new KeyValuePair<string, string>("PurchaseVerificationLoyalty", b + VerifyPath),
                new KeyValuePair<string, string>("PurchaseStoreHistory", b + HistoryPath),
                new KeyValuePair<string, string>("FetchRequests", b + FetchPath),
                new KeyValuePair<string, string>("Requests", b + RequestsPath),
                new KeyValuePair<string, string>("Bundles", b + BundlesPath + "/"),
                new KeyValuePair<string, string>("ShareAction", b + SharePath),
                new KeyValuePair<string, string>("NotificationChanel", b + NotificationRegisterPath),
                new KeyValuePair<string, string>("NotifyChannel", b + NotifyChannelPath),
                new KeyValuePair<string, string>("WpTilesTrustedDomain", b),
                new KeyValuePair<string, string>("AboutDoc", b + AboutPath),
                new KeyValuePair<string, string>("Support", b + SupportPath),
                new KeyValuePair<string, string>("rate_us", b + RateUsPath),
                new KeyValuePair<string, string>("MixpanelTrack", b + "/track/"),
                new KeyValuePair<string, string>("MixpanelEngage", b + "/engage/"),
                new KeyValuePair<string, string>("FacebookPicture", b + "/images/facebook{0}.png"),
            };
        }

        /// <summary>
        /// Answers one request. Public so a test can call it without HTTP.
        /// </summary>
        public ServerReply Handle(ServerRequest request)
        {
            lock (State.Sync)
            {
                if (request.Path.StartsWith(AdminPath, StringComparison.Ordinal))
                {
                    return Admin(request);
                }
                var page = StaticPage(request.Path);
                if (page != null)
                {
                    return page;
                }

                string error;
                var cmd = ResolveCommand(request, out error);
                if (cmd == null)
                {
                    return error == null ? ServerReply.BadRequest("unknown path " + request.Path) : ServerReply.BadRequest(error, request.Command);
                }
                request.Command = cmd;
                State.ReceivedCommands.Add(cmd);

                if (State.PendingRedirects.Remove(cmd) && ServletOf.ContainsKey(cmd))
                {
                    return Redirect(request);
                }
                Func<ServerRequest, ServerReply> handler;
                if (!_commands.TryGetValue(cmd, out handler))
                {
                    return ServerReply.BadRequest("unknown command " + cmd, cmd);
                }
                var reply = handler(request);
                return ServletOf.ContainsKey(cmd) ? WithSessionEnd(request, reply) : reply;
            }
        }

        /// <summary>
        /// The reply with a ClientSession element added when the request is signed with a session
        /// that <see cref="EndSession(string, string)"/> ended; the client is told once.
        /// </summary>
        private ServerReply WithSessionEnd(ServerRequest request, ServerReply reply)
        {
            var user = State.FindUser(request.UserId);
            var sid = request.Get("sid");
            string message;
            if (user == null || sid == null || !user.EndedSessions.TryGetValue(sid, out message))
            {
                return reply;
            }
            user.EndedSessions.Remove(sid);
            var node = JsonNode.Parse(reply.Text);
            var elements = node as JsonArray ?? new JsonArray(node);
            elements.Add(new JsonObject { ["cmd"] = "ClientSession", ["msg"] = message, ["orgCmd"] = request.Command });
            return ServerReply.Json(elements, reply.Status);
        }

        /// <summary>
        /// The command of a request, or null with the reason in error (null error: unknown path).
        /// </summary>
        private static string ResolveCommand(ServerRequest request, out string error)
        {
            error = null;
            var named = request.Command;
            string[] served;
            if (ServicePaths.TryGetValue(request.Path, out served))
            {
                if (string.IsNullOrEmpty(named))
                {
                    if (request.Path == UserTracePath)
                    {
                        // LogSourceType: Trace 0, Error 1, SysInfo 2.
                        int type;
                        return request.TryGetInt("type", out type) && type >= 0 && type < served.Length ? served[type] : served[0];
                    }
                    return served[0];
                }
                if (!served.Contains(named))
                {
                    error = "command " + named + " is not served at " + request.Path;
                    return null;
                }
                return named;
            }
            if (request.Path.StartsWith(BundlesPath + "/", StringComparison.Ordinal))
            {
                return "CMD_REQUEST_BUNDLE_JSON";
            }
            if (ServletOf.Values.Contains(request.Path))
            {
                if (string.IsNullOrEmpty(named))
                {
                    string fallback;
                    if (ServletDefault.TryGetValue(request.Path, out fallback))
                    {
                        return fallback;
                    }
                    error = "missing cmd";
                    return null;
                }
                string servlet;
                if (!ServletOf.TryGetValue(named, out servlet))
                {
                    error = "unknown command " + named;
                    return null;
                }
                if (servlet != request.Path)
                {
                    error = "command " + named + " is not served at " + request.Path;
                    return null;
                }
                return named;
            }
            return null;
        }

        /// <summary>
        /// Sends the client back to this server with the same request: host, servlet, and the
        /// request's own values (without the base "version" and "cs", which the client adds again).
        /// </summary>
        private ServerReply Redirect(ServerRequest request)
        {
            var echoed = new JsonObject
            {
                ["cmd"] = request.Command,
                ["uid"] = request.Get("uid") ?? string.Empty,
                ["sid"] = request.Get("sid") ?? string.Empty,
            };
            foreach (var pair in request.Values)
            {
                if (pair.Key == "cmd" || pair.Key == "uid" || pair.Key == "sid" || pair.Key == "version" || pair.Key == "cs" || echoed.ContainsKey(pair.Key))
                {
                    continue;
                }
                echoed[pair.Key] = pair.Value;
            }
            var element = new JsonObject
            {
                ["cmd"] = "Redirect",
                ["host"] = BaseUrl,
                ["servlet"] = ServletOf[request.Command],
                ["request"] = echoed,
            };
            return ServerReply.Json(new JsonArray(element));
        }

        private ServerReply StaticPage(string path)
        {
            if (path.StartsWith("/images/", StringComparison.Ordinal))
            {
                return ServerReply.Bytes(Pixel, "image/png");
            }
            switch (path)
            {
                case "/":
                    return ServerReply.Plain("<html><body>Slots Club stand-in server</body></html>", 200, "text/html; charset=utf-8");
                case AboutPath:
                    return ServerReply.Plain("<html><body>About Slots Club</body></html>", 200, "text/html; charset=utf-8");
                case SupportPath:
                    return ServerReply.Plain("<html><body>Slots Club support</body></html>", 200, "text/html; charset=utf-8");
                case RateUsPath:
                    return ServerReply.Plain("<html><body>Rate Slots Club</body></html>", 200, "text/html; charset=utf-8");
                case NotifyChannelPath:
                    return ServerReply.Plain("OK");
                default:
                    return null;
            }
        }

        /// <summary>
        /// /admin/AddGift?uid=&amp;from=&amp;name=&amp;type=, /admin/AddAdminDeposit?uid=&amp;amount=&amp;msg=,
        /// /admin/AddAdminMessage?uid=&amp;title=&amp;subTitle=&amp;text=, /admin/AdvanceClock?seconds=,
        /// /admin/RedirectNext?cmd=, /admin/EndSession?uid=&amp;msg=, /admin/Balance?uid=, /admin/Records.
        /// </summary>
        private ServerReply Admin(ServerRequest request)
        {
            var action = request.Path.Substring(AdminPath.Length);
            try
            {
                switch (action)
                {
                    case "AddGift":
                    {
                        int type;
                        if (!request.TryGetInt("type", out type))
                        {
                            throw new ArgumentException("bad type");
                        }
                        AddGift(request.Get("uid"), Required(request, "from"), request.Get("name"), type);
                        return ServerReply.Json(new JsonObject { ["ok"] = true });
                    }
                    case "AddAdminDeposit":
                    {
                        long amount;
                        if (!request.TryGetLong("amount", out amount))
                        {
                            throw new ArgumentException("bad amount");
                        }
                        return ServerReply.Json(new JsonObject { ["id"] = AddAdminDeposit(request.Get("uid"), amount, request.Get("msg")) });
                    }
                    case "AddAdminMessage":
                        AddAdminMessage(request.Get("uid"), request.Get("title") ?? string.Empty, request.Get("subTitle") ?? string.Empty,
                            request.Get("text") ?? string.Empty, request.Get("imgURL"));
                        return ServerReply.Json(new JsonObject { ["ok"] = true });
                    case "AdvanceClock":
                    {
                        long seconds;
                        if (!request.TryGetLong("seconds", out seconds))
                        {
                            throw new ArgumentException("bad seconds");
                        }
                        AdvanceClock(TimeSpan.FromSeconds(seconds));
                        return ServerReply.Json(new JsonObject { ["ok"] = true });
                    }
                    case "RedirectNext":
                        RedirectNext(Required(request, "cmd"));
                        return ServerReply.Json(new JsonObject { ["ok"] = true });
                    case "EndSession":
                        EndSession(request.Get("uid"), request.Get("msg"));
                        return ServerReply.Json(new JsonObject { ["ok"] = true });
                    case "Balance":
                        return ServerReply.Json(new JsonObject { ["money"] = BalanceOf(request.Get("uid")) });
                    case "Records":
                        return ServerReply.Json(new JsonObject
                        {
                            ["commands"] = JsonOut.Strings(State.ReceivedCommands),
                            ["userLogs"] = RecordsJson(State.UserLogs),
                            ["clientErrors"] = RecordsJson(State.ClientErrors),
                            ["analyticsEvents"] = RecordsJson(State.AnalyticsEvents),
                            ["notificationChannels"] = RecordsJson(State.NotificationChannels),
                        });
                    default:
                        return ServerReply.BadRequest("unknown admin action " + action);
                }
            }
            catch (ArgumentException e)
            {
                return ServerReply.BadRequest(e.Message);
            }
        }

        private static string Required(ServerRequest request, string key)
        {
            var value = request.Get(key);
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("missing " + key);
            }
            return value;
        }

        private static JsonArray RecordsJson(IEnumerable<RecordedEntry> entries)
        {
            var array = new JsonArray();
            foreach (var entry in entries)
            {
                var fields = new JsonArray();
                foreach (var pair in entry.Fields)
                {
                    fields.Add(new JsonArray(pair.Key, pair.Value));
                }
                array.Add(new JsonObject
                {
                    ["cmd"] = entry.Command,
                    ["uid"] = entry.UserId,
                    ["time"] = entry.Time.ToString("o"),
                    ["fields"] = fields,
                });
            }
            return array;
        }

        #endregion

        #region HTTP

        private async Task AcceptLoop()
        {
            while (true)
            {
                var listener = _listener;
                if (listener == null)
                {
                    return;
                }
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                _ = Task.Run(() => Process(context));
            }
        }

        private void Process(HttpListenerContext context)
        {
            ServerReply reply;
            ServerRequest request = null;
            try
            {
                request = ReadRequest(context.Request);
                reply = Handle(request);
            }
            catch (Exception e)
            {
                reply = ServerReply.Json(new JsonObject { ["error"] = "server error: " + e.Message }, 500);
            }
            Log?.Invoke(string.Format("{0} {1} {2} -> {3}", context.Request.HttpMethod, context.Request.Url?.AbsolutePath,
                request?.Command ?? "-", reply.Status));
            try
            {
                var response = context.Response;
                response.StatusCode = reply.Status;
                response.ContentType = reply.ContentType;
                response.ContentLength64 = reply.Body.Length;
                response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
            {
            }
        }

        private static ServerRequest ReadRequest(HttpListenerRequest http)
        {
            var raw = http.RawUrl ?? "/";
            var question = raw.IndexOf('?');
            var path = Uri.UnescapeDataString(question < 0 ? raw : raw.Substring(0, question));
            var values = ServerRequest.ParseUrlEncoded(question < 0 ? string.Empty : raw.Substring(question + 1));
            if (http.HasEntityBody)
            {
                string body;
                using (var reader = new StreamReader(http.InputStream, http.ContentEncoding ?? Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                var contentType = http.ContentType ?? string.Empty;
                if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
                {
                    var at = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
                    var boundary = at < 0 ? null : contentType.Substring(at + 9).Trim('"', ' ');
                    values.AddRange(ServerRequest.ParseMultipart(body, boundary));
                }
                else
                {
                    values.AddRange(ServerRequest.ParseUrlEncoded(body));
                }
            }
            return new ServerRequest(http.HttpMethod, path, values);
        }

        #endregion
    }
}
