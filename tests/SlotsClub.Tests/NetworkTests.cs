using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Core;
using BRIRENEX.Common.Network.Interfaces;
using cyreno.SlotsClub.Common.U3D.Handlers.ServerResponseHandlers;
using cyreno.SlotsClub.Common.U3D.Networking;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// Sends commands through the real NetworkClientCore, servlet address provider, primary
    /// response handler and command mapper to a small HTTP listener on 127.0.0.1.
    /// </summary>
    public class NetworkTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentQueue<string> _receivedQueries = new ConcurrentQueue<string>();
        private readonly List<string[]> _handled = new List<string[]>();
        private readonly INetworkClientCore _client;
        private readonly int _port;

        public NetworkTests()
        {
            _port = FreePort();
            _listener.Prefixes.Add("http://127.0.0.1:" + _port + "/");
            _listener.Start();
            _ = Task.Run(Serve);

            var handlers = new Dictionary<string, Action<string, string, string>>
            {
                { "spin", Record },
                { "GetUserCurrency", Record },
                { "GetPiggyBank", Record },
            };

            var addressProvider = new SlotsClubServletAddressProvider();
            addressProvider.SetGameServerAddress("http://127.0.0.1:" + _port);

            _client = new NetworkClientCore(new SlotsClubCommandHandlingMapper(handlers), addressProvider,
                new SlotsClubPrimaryServerResponseHandler(), new Dictionary<string, float>());
            IocManager.Default.Register<INetworkClientCore>(_client);
        }

        public void Dispose()
        {
            IocManager.Default.Unregister<INetworkClientCore>();
            _listener.Close();
        }

        [Fact]
        public void ReplyElementsAreRoutedByTheirCmdToTheRegisteredHandlers()
        {
            var request = _client.CreateRequest("spin");
            request.AddSafeParamToVars("bet", "100");
            _client.SendRequest(request);

            RunFramesUntil(() => _handled.Count >= 2);

            Assert.Contains(_receivedQueries, query => query.Contains("cmd=spin") && query.Contains("bet=100"));
            Assert.Equal(2, _handled.Count);

            var currency = _handled.Single(call => call[0] == "GetUserCurrency");
            Assert.Contains("\"money\":500", currency[1]);
            Assert.True(string.IsNullOrEmpty(currency[2]));

            var spin = _handled.Single(call => call[0] == "spin");
            Assert.Contains("\"totalWon\":40", spin[1]);
            Assert.True(string.IsNullOrEmpty(spin[2]));
        }

        [Fact]
        public void FailedReplyReachesTheHandlerOfTheSentCmdAsAnError()
        {
            _client.SendRequest(_client.CreateRequest("GetPiggyBank"));

            RunFramesUntil(() => _handled.Count >= 1);

            var call = Assert.Single(_handled);
            Assert.Equal("GetPiggyBank", call[0]);
            Assert.Null(call[1]);
            Assert.False(string.IsNullOrEmpty(call[2]));
        }

        private void Record(string command, string response, string error)
        {
            _handled.Add(new[] { command, response, error });
        }

        /// <summary>
        /// The spin servlet answers with two elements, each carrying its own cmd; the lobby
        /// servlet answers with a server error.
        /// </summary>
        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                _receivedQueries.Enqueue(context.Request.Url.Query);

                string body;
                if (context.Request.Url.AbsolutePath == "/slot/Spin")
                {
                    body = "[{\"cmd\":\"GetUserCurrency\",\"money\":500},{\"cmd\":\"spin\",\"totalWon\":40}]";
                }
                else
                {
                    context.Response.StatusCode = 500;
                    body = "server failure";
                }

                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        }

        private static void RunFramesUntil(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                UnityEngine.PlayerLoop.Frame();
                Thread.Sleep(1);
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
    }
}
