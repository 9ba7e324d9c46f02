using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Common.Fonts.BitmapFont;
using GameServer;
using UnityEngine;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The dialogs, each opened from the player's start by what opens it in the running program: first the
    /// remote config's answers that stop the start, whose dialogs run it again (or send the player to the store).
    /// </summary>
    [Collection("Player")]
    public class DialogTests
    {
        private const string ErrorDialog = "Managers/DialogManager/ErrorDialog(Clone)";
        private const string MaintenanceDialog = "Managers/DialogManager/DownForMaintenanceDialog(Clone)";

        [Fact]
        public void AnInvalidConfigShowsTheConnectionErrorAndRetryRunsTheStartAgain()
        {
            using (var game = new GameSession(o => o.InvalidConfig = true))
            {
                game.WaitFor(ErrorDialog, 30);
                Assert.Equal("Connection Error", Text(ErrorDialog + "/Title"));
                Assert.Equal("Could not connect to service", Text(ErrorDialog + "/SubTitle"));
                Assert.Equal("Don’t worry, please try back later.", Text(ErrorDialog + "/Message"));
                Assert.Equal("(3001)", Text(ErrorDialog + "/ErrorCode"));
                Assert.Equal("Retry", Text(ErrorDialog + "/OkButton/Label"));

                // The error dialog is not dismissible: the back key leaves it up.
                game.Run("key Escape");
                game.Run("wait 1");
                Assert.NotNull(GameObject.Find(ErrorDialog));

                game.Server.Options.InvalidConfig = false;
                game.Run("click ErrorDialog(Clone)/OkButton");

                game.WaitFor("Lobby");
                Assert.Equal(2, RemoteConfigRequests(game));
                Assert.Null(GameObject.Find(ErrorDialog));
            }
        }

        [Fact]
        public void MaintenanceShowsTheServersImageAndClosingItRunsTheStartAgain()
        {
            using (var game = new GameSession(o => o.Maintenance = true))
            {
                game.WaitFor(MaintenanceDialog, 30);
                var image = GameObject.Find(MaintenanceDialog + "/MaintenanceImage").GetComponent<Renderer>();
                Assert.NotNull(image.sharedMaterial.mainTexture);

                // Dismissible: the back key closes it, and closing asks for the config again.
                game.Server.Options.Maintenance = false;
                game.Run("key Escape");

                game.WaitFor("Lobby");
                Assert.Equal(2, RemoteConfigRequests(game));
            }
        }

        [Fact]
        public void ATooOldClientIsToldToUpdateAndSentToTheStorePage()
        {
            var log = new List<string>();
            LogCallback record = (text, stack, type) => log.Add(text);
            Application.logMessageReceived += record;
            try
            {
                using (var game = new GameSession(o => o.MinVersion = 2.0f))
                {
                    game.WaitFor(ErrorDialog, 30);
                    Assert.Equal("Update needed", Text(ErrorDialog + "/SubTitle"));
                    Assert.Equal("(3002)", Text(ErrorDialog + "/ErrorCode"));
                    Assert.Equal("Update", Text(ErrorDialog + "/OkButton/Label"));

                    game.Run("click ErrorDialog(Clone)/OkButton");
                    game.WaitUntil(() => PlayerLoop.QuitRequested, 5, "the app to quit");

                    Assert.Contains("Application.OpenURL: market://details?id=" + Application.bundleIdentifier, log);
                    Assert.Equal(1, RemoteConfigRequests(game));
                }
            }
            finally
            {
                Application.logMessageReceived -= record;
            }
        }

        private static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<BitMapLabel>().text;
        }

        private static int RemoteConfigRequests(GameSession game)
        {
            return game.Server.ReceivedCommands.Count(c => c == "CMD_REMOTE_CONFIG");
        }
    }
}
