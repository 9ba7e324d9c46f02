using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using GameServer;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The rules of the stand-in game server that the client's jobs rest on, checked over HTTP on
    /// a free loopback port.
    /// </summary>
    public sealed class GameServerTests : IDisposable
    {
        private readonly GameServerHost _server;
        private readonly HttpClient _http = new HttpClient();

        public GameServerTests()
        {
            _server = new GameServerHost(new GameServerOptions { Port = 0, Seed = 1 });
            _server.Start();
        }

        public void Dispose()
        {
            _http.Dispose();
            _server.Dispose();
        }

        [Fact]
        public void RemoteConfigNamesOnlyThisServer()
        {
            _server.Options.Maintenance = true;

            var config = Get(GameServerHost.RemoteConfigPath, "did", "device").Response.AsObject();

            Assert.Equal("CMD_REMOTE_CONFIG", (string)config["cmd"]);
            Assert.True((bool)config["DuringMaintenance"]);
            var urls = config["Urls"]["UrlItems"].AsArray();
            Assert.Equal(21, urls.Count);
            Assert.All(urls, u => Assert.StartsWith(_server.BaseUrl, (string)u["Url"]));
        }

        [Fact]
        public void LoginAnswersTheElementsTheClientNeedsWithoutALoginElement()
        {
            var uid = SignIn();

            var commands = Get("/slot/Lobby", "cmd", "Login", "uid", uid).Response.AsArray().Select(e => (string)e["cmd"]).ToList();

            Assert.Equal("GetUserInfo", commands[0]);
            Assert.True(commands.IndexOf("GetMachines") > commands.IndexOf("GetUserCurrency"));
            Assert.DoesNotContain("Login", commands);
        }

        [Fact]
        public void SpinTakesLinesTimesBetAndPaysTheWin()
        {
            var uid = SignIn();
            var start = _server.BalanceOf(uid);

            var losing = Spin(uid, "4");
            Assert.Equal(0L, (long)losing[0]["totalWon"]);
            Assert.Equal(start - 20 * 5, (long)losing[1]["money"]);

            var winning = Spin(uid, "5");
            var won = (long)winning[0]["totalWon"];
            Assert.True(won > 0);
            Assert.Equal(start - 2 * 20 * 5 + won, (long)winning[1]["money"]);
            Assert.Equal(start - 2 * 20 * 5 + won, _server.BalanceOf(uid));
        }

        [Fact]
        public void PurchaseIsCreditedOnlyAfterItsReceiptVerifies()
        {
            var uid = SignIn();
            var start = _server.BalanceOf(uid);

            var unpaid = Post("/store/verify", "receipt", "receipt-1", "cid", uid, "uid", uid);
            Assert.Equal("Error", (string)unpaid["Status"]);
            var refused = Get("/slot/Lobby", "cmd", "ConsumeMobilePurchase", "uid", uid, "transactionId", "GPA.0001").Response;
            Assert.False((bool)refused["result"]);
            Assert.Equal(start, _server.BalanceOf(uid));

            _server.MarkPaid("receipt-1", "coins_1");
            var verified = Post("/store/verify", "receipt", "receipt-1", "cid", uid, "uid", uid);
            Assert.Equal("Success", (string)verified["Status"]);
            var transactionId = (string)verified["TransactionId"];
            var consumed = Get("/slot/Lobby", "cmd", "ConsumeMobilePurchase", "uid", uid, "transactionId", transactionId).Response.AsArray();
            Assert.True((bool)consumed[0]["result"]);
            Assert.Equal(start + 20000, _server.BalanceOf(uid));

            var again = Get("/slot/Lobby", "cmd", "ConsumeMobilePurchase", "uid", uid, "transactionId", transactionId).Response;
            Assert.False((bool)again["result"]);
            Assert.Equal(start + 20000, _server.BalanceOf(uid));
        }

        [Fact]
        public void MalformedRequestGetsAnErrorAnswer()
        {
            var uid = SignIn();

            var badSpin = Get("/slot/Spin", "cmd", "spin", "uid", uid, "lines", "many", "bet", "5", "machine", "1");
            Assert.Equal(HttpStatusCode.OK, badSpin.Status);
            Assert.Equal("spin", (string)badSpin.Response["cmd"]);
            Assert.False(string.IsNullOrEmpty((string)badSpin.Response["error"]));

            var noCommand = Get("/slot/Lobby", "uid", uid);
            Assert.Equal(HttpStatusCode.BadRequest, noCommand.Status);
            Assert.False(string.IsNullOrEmpty((string)noCommand.Response["error"]));
        }

        #region Helpers

        private string SignIn()
        {
            var auth = Get("/auth/guest", "id", Guid.NewGuid().ToString("N"), "n", "5", "v", "1.0").Response;
            return (string)auth["cid"];
        }

        private JsonArray Spin(string uid, string cheat)
        {
            return Get("/slot/Spin", "cmd", "spin", "uid", uid, "lines", "20", "bet", "5", "machine", "1", "cheat", cheat).Response.AsArray();
        }

        private (HttpStatusCode Status, JsonNode Response) Get(string path, params string[] pairs)
        {
            var response = _http.GetAsync(_server.BaseUrl + path + "?" + Encode(pairs)).GetAwaiter().GetResult();
            return (response.StatusCode, JsonNode.Parse(response.Content.ReadAsStringAsync().GetAwaiter().GetResult()));
        }

        private JsonNode Post(string path, params string[] pairs)
        {
            var form = new List<KeyValuePair<string, string>>();
            for (var i = 0; i < pairs.Length; i += 2)
            {
                form.Add(new KeyValuePair<string, string>(pairs[i], pairs[i + 1]));
            }
            var response = _http.PostAsync(_server.BaseUrl + path, new FormUrlEncodedContent(form)).GetAwaiter().GetResult();
            return JsonNode.Parse(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
        }

        private static string Encode(string[] pairs)
        {
            var parts = new List<string>();
            for (var i = 0; i < pairs.Length; i += 2)
            {
                parts.Add(Uri.EscapeDataString(pairs[i]) + "=" + Uri.EscapeDataString(pairs[i + 1]));
            }
            return string.Join("&", parts);
        }

        #endregion
    }
}
