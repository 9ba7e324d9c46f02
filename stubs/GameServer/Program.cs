// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// dotnet run --project stubs/GameServer -- [--port N] [--maintenance] [--min-version X]
    /// [--client-version X] [--invalid-config] [--popup-buy] [--special-sale] [--seed N] [--admin]
    /// [--start-balance N] [--new-machine N]
    /// Listens on 127.0.0.1 (port 8700 unless --port says otherwise) until Ctrl+C.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameServerOptions options;
            try
            {
                options = GameServerOptions.Parse(args);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }

            var stop = new ManualResetEventSlim();
            using (var host = new GameServerHost(options))
            {
                host.Log = Console.WriteLine;
                host.Start();
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
                Console.WriteLine("GameServer listening on " + host.BaseUrl + " (remote config: " + host.RemoteConfigUrl + ")");
                stop.Wait();
            }
            return 0;
        }
    }
}
