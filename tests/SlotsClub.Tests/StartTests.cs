using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using UnityEngine;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// From the program's start to the lobby: the guest login, and the login again after a long pause.
    /// </summary>
    [Collection("Player")]
    public class StartTests
    {
        private const string FirstLobbyButton = "Lobby/ScrollView/Content/LobbyPage(Clone)/Slot1";
        private const string MoneyText = "ToolsScene/TopBar/TopBarContainer/MoneyBar/MoneyText";
        private const string LevelText = "ToolsScene/TopBar/TopBarContainer/ExperienceBar/Level";

        [Fact]
        public void GuestLoginReachesTheLobbyWithTheServersBalanceAndLevel()
        {
            using (var game = new GameSession(o => o.StartBalance = 1234567))
            {
                game.WaitFor(FirstLobbyButton);

                var commands = game.Server.ReceivedCommands.ToList();
                int auth = commands.IndexOf("Auth");
                Assert.True(auth >= 0, "no Auth");
                Assert.True(commands.IndexOf("Login") > auth, "no Login after Auth");

                string uid = IocManager.Default.Resolve<IUserData>().UserId;
                int level;
                lock (game.Server.State.Sync)
                {
                    level = game.Server.State.UsersByCid[uid].Level;
                }

                Assert.Equal(1234567, game.Server.BalanceOf(uid));
                Assert.Equal("$1,234,567", Label(MoneyText));
                Assert.Equal(level.ToString(CultureInfo.InvariantCulture), Label(LevelText));
            }
        }

        [Fact]
        public void APauseLongerThanTheConfigsHoursGoesBackThroughLogin()
        {
            using (var game = new GameSession())
            {
                game.WaitFor(FirstLobbyButton);
                int auths = game.Server.ReceivedCommands.Count(c => c == "Auth");

                // A short pause keeps the lobby.
                game.Run("pause");
                game.Run("resume");
                game.Run("wait 2");
                Assert.NotNull(GameObject.Find(FirstLobbyButton));
                Assert.Null(GameObject.Find("Login"));

                // The pause began three hours ago (the config's HoursBeforeRelogin is 2).
                game.Run("pause");
                var bootStrapper = UnityEngine.Object.FindObjectOfType<BootStrapperManager>();
                FieldInfo pausedTime = typeof(BootStrapperManager).GetField("_pausedTime", BindingFlags.Instance | BindingFlags.NonPublic);
                pausedTime.SetValue(bootStrapper, ((DateTime)pausedTime.GetValue(bootStrapper)).AddHours(-3));
                game.Run("resume");

                game.WaitFor("Login", 20);
                game.WaitFor(FirstLobbyButton);
                Assert.Equal(auths + 1, game.Server.ReceivedCommands.Count(c => c == "Auth"));
            }
        }

        private static string Label(string path)
        {
            return GameObject.Find(path).GetComponent<BitMapLabel>().text;
        }
    }
}
