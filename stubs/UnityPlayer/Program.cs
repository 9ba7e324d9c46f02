// Stand-in for the Unity player (the host's part): Unity is not on these machines.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace UnityPlayer
{
    /// <summary>
    /// dotnet run --project stubs/UnityPlayer [-- --data DIR --link URL --resources DIR]
    /// Starts the first scene and runs frames; reads one command a line from standard input:
    /// click NAME, key KEYCODE, wait SECONDS, pause, resume, show, quit.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Real-time pace of the frames between typed commands at a terminal.
        /// </summary>
        private const int FrameMilliseconds = 16;

        public static int Main(string[] args)
        {
            PlayerOptions options;

            try
            {
                options = PlayerOptions.Parse(args);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }

            Player player = Player.Start(options);

            if (Console.IsInputRedirected)
            {
                RunPiped(player);
            }
            else
            {
                RunInteractive(player);
            }

            player.Quit();
            return 0;
        }

        /// <summary>
        /// Piped input (tests, scripts): a few frames after each command, all frames of a wait;
        /// the end of the input quits.
        /// </summary>
        private static void RunPiped(Player player)
        {
            player.Frames(Player.FramesAfterCommand);
            string line;

            while (!player.HasQuit && (line = Console.In.ReadLine()) != null)
            {
                player.Run(line);
            }
        }

        /// <summary>
        /// A terminal: frames keep running in real time while a person types.
        /// </summary>
        private static void RunInteractive(Player player)
        {
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;

                while ((line = Console.In.ReadLine()) != null)
                {
                    lines.Add(line);
                }

                lines.Add("quit");
            });
            reader.IsBackground = true;
            reader.Start();

            var clock = Stopwatch.StartNew();

            while (!player.HasQuit)
            {
                string line;

                while (lines.TryTake(out line))
                {
                    player.Run(line, 0);
                }

                long frameStart = clock.ElapsedMilliseconds;
                player.Frames(1);
                long spent = clock.ElapsedMilliseconds - frameStart;

                if (spent < FrameMilliseconds)
                {
                    Thread.Sleep((int) (FrameMilliseconds - spent));
                }
            }
        }
    }
}
