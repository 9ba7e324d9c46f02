using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BRIRENEX.Common.Logger;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads.TimeoutRequests;
using cyreno.SlotsClub.Common.U3D.Notifications;
using GameServer;
using UnityEngine;
using UnityPlayer;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The parts that run beside the jobs: analytics, the log files, push registration and time-outs.
    /// </summary>
    [Collection("Player")]
    public class ServicesTests
    {
        [Fact]
        public void AnAnalyticsEventReachesTheServer()
        {
            using (var game = new GameSession())
            {
                // A new guest's sign-in makes Mixpanel alias the device id to the user.
                game.WaitUntil(() => game.Server.AnalyticsEvents.Any(e => e.Command == "CMD_MIXPANEL"), 30, "a Mixpanel post");

                var post = game.Server.AnalyticsEvents.First(e => e.Command == "CMD_MIXPANEL");
                Assert.Equal("track", post.Get("endpoint"));
                Assert.Contains("\"$create_alias\"", post.Get("json"));
                string deviceId = IocManager.Default.Resolve<IConfigurationManager>().SysInfo.DeviceUniqueIdentifier;
                Assert.Contains("\"distinct_id\":\"" + deviceId + "\"", post.Get("json"));
            }
        }

        [Fact]
        public void AnErrorIsWrittenToTheLogFileAndSent()
        {
            using (var dialogs = new Heard<BaseOpenDialogPayload>())
            using (var game = new GameSession(o => o.InvalidConfig = true))
            {
                game.WaitUntil(() => dialogs.Items.OfType<ErrorOpenDialogPayload>().Any(d => d.ErrorCode == "(3001)"), 30, "the (3001) dialog");
                Assert.Contains("Remote config object is not valid!", File.ReadAllText(ErrorLogger.Default.LogFilePath));

                // Retry, as the dialog's button does, now that the server's config is valid again.
                game.Server.Options.InvalidConfig = false;
                var dialog = dialogs.Items.OfType<ErrorOpenDialogPayload>().Last(d => d.ErrorCode == "(3001)");
                Messenger.Default.Publish(new ErrorDialogResultPayload(dialog));

                game.WaitUntil(() => game.Server.UserLogs.Any(l => l.Command == "CMD_USER_EXCEPTION_LOG"), 30, "the error log upload");
                var upload = game.Server.UserLogs.First(l => l.Command == "CMD_USER_EXCEPTION_LOG");
                Assert.Contains("Remote config object is not valid!", upload.Get("data"));

                // The server's answer deletes the copy that was sent.
                string folder = ErrorLogger.Default.LocalFolderPath;
                game.WaitUntil(() => Directory.GetFiles(folder, "ErrorLog_*").Length == 0, 10, "the sent copy deleted");
            }
        }

        [Fact]
        public void TheDevicesPushRegistrationReachesTheServerAfterLogin()
        {
            using (var game = new GameSession())
            {
                // The notifications plug-in answers the start's registration with an id; the signed-in game sends it.
                game.WaitUntil(() => game.Server.NotificationChannels.Any(), 30, "the push registration");

                var registration = game.Server.NotificationChannels.Single();
                var token = IocManager.Default.Resolve<INotificationManager>().NotificationToken;
                Assert.Equal(IocManager.Default.Resolve<IUserData>().UserId, registration.UserId);
                Assert.Equal(token, registration.Get("token"));

                // Mixpanel's profile of the device gets the token too.
                game.WaitUntil(() => game.Server.AnalyticsEvents.Any(e => e.Command == "CMD_MIXPANEL" && e.Get("endpoint") == "engage"
                    && e.Get("json").Contains("\"$android_devices\":[\"" + token + "\"]")), 30, "the token's Mixpanel post");
            }
        }

        [Fact]
        public void AServerThatDoesNotAnswerInTimeGivesTheTimeOutDialog()
        {
            // A server that takes the request and never answers.
            var silent = new TcpListener(IPAddress.Loopback, GameServerOptions.DefaultPort);
            silent.Start();
            Player player = null;
            try
            {
                using (var dialogs = new Heard<BaseOpenDialogPayload>())
                {
                    player = Player.Start("--data", Path.Combine(Path.GetTempPath(), "SlotsClubTests", Path.GetRandomFileName()));
                    // While the request waits, game time runs on with the wall clock, as on a device.
                    player.Wait(29);
                    Assert.Empty(dialogs.Items);

                    player.Wait(2);
                    var dialog = Assert.IsType<ErrorOpenDialogPayload>(dialogs.Items.First());
                    Assert.Equal("(3001)", dialog.ErrorCode);
                    Assert.Equal("Could not connect to service", dialog.SubTitle);
                }
            }
            finally
            {
                player?.Quit();
                silent.Stop();
            }
        }

        [Fact]
        public void ATimedRequestFiresOnceAfterItsTimeUnlessPublishedAgain()
        {
            using (var executions = new Heard<TimeoutRequestExecution>())
            using (var game = new GameSession())
            {
                game.WaitFor("Login");
                var timed = new TimeoutRequest(1f);
                var cancelled = new TimeoutRequest(1f);
                Messenger.Default.Publish(timed);
                Messenger.Default.Publish(cancelled);

                game.Player.Wait(0.5f);
                Messenger.Default.Publish(cancelled);
                game.Player.Wait(2f);

                var mine = executions.Items.Where(e => e.TimeoutRequest == timed || e.TimeoutRequest == cancelled);
                Assert.Same(timed, Assert.Single(mine).TimeoutRequest);
            }
        }
    }
}
