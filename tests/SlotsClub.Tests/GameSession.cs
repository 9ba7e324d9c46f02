using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Assets.Common.Scripts.Scroller;
using cyreno.Unity.Infrastructure.Purchasing;
using Facebook;
using GameServer;
using UnityEngine;
using UnityPlayer;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The engine's state is static: every test that starts a player runs in this collection, one at a time.
    /// </summary>
    [CollectionDefinition("Player", DisableParallelization = true)]
    public class PlayerCollection
    {
    }

    /// <summary>
    /// The program as a person starts it: the server stand-in on the port that the app config names, then the player
    /// with a fresh data folder. Frames run in game time; <see cref="WaitUntil"/> runs them until the game gets there.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        /// <param name="playerArgs">More of the player's command line, e.g. "--link", URL.</param>
        public GameSession(Action<GameServerOptions> configure = null, params string[] playerArgs)
        {
            var options = new GameServerOptions { Port = GameServerOptions.DefaultPort, Seed = 7 };
            configure?.Invoke(options);
            Server = new GameServerHost(options);
            Server.Start();
            DataFolder = Path.Combine(Path.GetTempPath(), "SlotsClubTests", Path.GetRandomFileName());
            Player = Player.Start(new[] { "--data", DataFolder }.Concat(playerArgs).ToArray());
        }

        public GameServerHost Server { get; }

        public Player Player { get; private set; }

        public string DataFolder { get; }

        /// <summary>
        /// Runs frames until <paramref name="condition"/> holds; fails after <paramref name="seconds"/> of game time.
        /// </summary>
        public void WaitUntil(Func<bool> condition, float seconds = 60, string what = null)
        {
            float end = Time.time + seconds;
            while (!condition())
            {
                if (Time.time > end)
                {
                    throw new TimeoutException("The game did not get there in " + seconds + " s: " + (what ?? "condition"));
                }
                Player.Frames(1);
            }
        }

        /// <summary>
        /// Runs frames until an active object of that name or path exists, and gives it.
        /// </summary>
        public GameObject WaitFor(string nameOrPath, float seconds = 60)
        {
            GameObject found = null;
            WaitUntil(() => (found = GameObject.Find(nameOrPath)) != null, seconds, nameOrPath);
            return found;
        }

        /// <summary>
        /// Presses the lobby's arrows, as a person does, until its page of that index is on the screen (a new player's
        /// lobby opens on its last page).
        /// </summary>
        public void TurnLobbyTo(int page)
        {
            WaitFor("Lobby/ScrollView/Content/LobbyPage(Clone)/Slot1");
            var scrollView = GameObject.Find("Lobby/ScrollView").GetComponent<ScrollView>();
            while (scrollView.CurrentPage != page)
            {
                Run("click Lobby/" + (scrollView.CurrentPage > page ? "LeftArrow" : "RightArrow"));
            }
            WaitUntil(() => scrollView.ContentOffset == 0, 5, "lobby page " + page);
        }

        /// <summary>
        /// Runs one typed command, as a person types it, and gives what the player printed.
        /// </summary>
        public string Run(string command)
        {
            return Player.Run(command);
        }

        /// <summary>
        /// The player quits and is started again on the same data folder, as a person reopens the app (with
        /// <paramref name="playerArgs"/>, e.g. from a link); the server goes on.
        /// </summary>
        public void RestartPlayer(params string[] playerArgs)
        {
            Player.Quit();
            ForgetTheProgram();
            Player = Player.Start(new[] { "--data", DataFolder }.Concat(playerArgs).ToArray());
        }

        public void Dispose()
        {
            Player.Quit();
            ForgetTheProgram();
            Server.Dispose();
        }

        /// <summary>
        /// A quit program leaves nothing behind in a new process; here the container, the bus and the billing singleton
        /// live on in the test process, so they forget the quit program's registrations, subscribers and store
        /// connection, and the next start builds its own. The device's Facebook session ends with it, and its test
        /// user accepts again.
        /// </summary>
        private static void ForgetTheProgram()
        {
            Clear(IocManager.Default, "_registrations");
            Clear(Messenger.Default, "_subscriptions");
            typeof(Billing).GetField("_defaultInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            FB.Logout();
            FB.LoginAnswer = TestLoginAnswer.Accept;
        }

        private static void Clear(object owner, string fieldName)
        {
            object collection = owner.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
            if (collection is IDictionary dictionary)
            {
                dictionary.Clear();
            }
            else
            {
                ((IList) collection).Clear();
            }
        }
    }
}
