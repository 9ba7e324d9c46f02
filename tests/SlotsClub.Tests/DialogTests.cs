using System;
using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Common.DataSettings;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Interfaces;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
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
    public class DialogTests : IDisposable
    {
        private const string ErrorDialog = "Managers/DialogManager/ErrorDialog(Clone)";
        private const string MaintenanceDialog = "Managers/DialogManager/DownForMaintenanceDialog(Clone)";
        private const string ExitDialog = "Managers/DialogManager/ExitGameDialog(Clone)";
        private const string MenuDialog = "Managers/DialogManager/MenuDialogPrefab(Clone)";
        private const string FacebookDialog = "Managers/DialogManager/Facebook_connection(Clone)";
        private const string NewMachineDialog = "Managers/DialogManager/NewMachineDialog(Clone)";
        private const string KeepPlayingDialog = "Managers/DialogManager/KeepPlayingTrialSlotDialog(Clone)";
        private const string GenericDialog = "Managers/DialogManager/GeneralMessageDialogue(Clone)";
        private const string FirstLobbyButton = "Lobby/ScrollView/Content/LobbyPage(Clone)/Slot1";
        private const string TopBar = "ToolsScene/TopBar/TopBarContainer/";

        /// <summary>
        /// Each session stands for a fresh start of the program, but the game's session data lives on in this
        /// process's IoC container: it is cleared before and after each test, as a logout clears it.
        /// </summary>
        public DialogTests()
        {
            ClearSessionData();
        }

        public void Dispose()
        {
            ClearSessionData();
        }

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

        [Fact]
        public void TheBackKeyInTheLobbyAsksToExitAndYesQuits()
        {
            using (var game = new GameSession())
            {
                game.WaitFor(FirstLobbyButton);

                game.Run("key Escape");
                game.WaitFor(ExitDialog, 2);
                Assert.Equal("Are you sure you want to exit?", Text(ExitDialog + "/Message"));

                // Dismissible: the back key, No and the X each close it without quitting.
                game.Run("key Escape");
                WaitClosed(game, ExitDialog);
                foreach (string button in new[] { "NoButton", "CloseButton" })
                {
                    game.Run("key Escape");
                    game.WaitFor(ExitDialog, 2);
                    game.Run("click ExitGameDialog(Clone)/" + button);
                    WaitClosed(game, ExitDialog);
                }
                Assert.False(PlayerLoop.QuitRequested);

                game.Run("key Escape");
                game.WaitFor(ExitDialog, 2);
                game.Run("click ExitGameDialog(Clone)/YesButton");
                Assert.True(PlayerLoop.QuitRequested);
            }
        }

        [Fact]
        public void TheMenuTogglesSoundAndMusicAndOpensItsPages()
        {
            var log = new List<string>();
            LogCallback record = (text, stack, type) => log.Add(text);
            Application.logMessageReceived += record;
            try
            {
                using (var game = new GameSession())
                {
                    game.WaitFor(FirstLobbyButton);
                    var sound = IocManager.Default.Resolve<ILocalSoundSettings>();

                    game.Run("click " + TopBar + "MenuButton");
                    game.WaitFor(MenuDialog, 2);
                    // A guest is offered the Facebook login, not the logout.
                    Assert.NotNull(GameObject.Find(MenuDialog + "/FbLoginButton"));
                    Assert.Null(GameObject.Find(MenuDialog + "/LogoutButton"));

                    game.Run("click MenuDialogPrefab(Clone)/SoundFxButton");
                    game.Run("click MenuDialogPrefab(Clone)/MusicButton");
                    Assert.False(sound.IsSoundOn);
                    Assert.False(sound.IsMusicOn);
                    Assert.True(GameObject.Find(MenuDialog + "/SoundFxButton").GetComponent<ToggleButtonCommand>().Checked);
                    Assert.Equal("options_music_checked_normal.png", GameObject.Find(MenuDialog + "/MusicButton").GetComponent<SpriteRenderer>().sprite.name);

                    game.Run("click MenuDialogPrefab(Clone)/CloseButton");
                    WaitClosed(game, MenuDialog);

                    // Opened again, the toggles show the stored settings; a second click turns sound back on.
                    game.Run("click " + TopBar + "MenuButton");
                    game.WaitFor(MenuDialog, 2);
                    Assert.True(GameObject.Find(MenuDialog + "/MusicButton").GetComponent<ToggleButtonCommand>().Checked);
                    game.Run("click MenuDialogPrefab(Clone)/SoundFxButton");
                    game.Run("click MenuDialogPrefab(Clone)/MusicButton");
                    Assert.True(sound.IsSoundOn);
                    Assert.True(sound.IsMusicOn);

                    string urls = "http://127.0.0.1:" + GameServerOptions.DefaultPort;
                    string uid = IocManager.Default.Resolve<IUserData>().UserId;
                    var pages = new[]
                    {
                        new[] { "AboutButton", urls + GameServerHost.AboutPath },
                        new[] { "SupportButton", urls + GameServerHost.SupportPath + "?cid=" + uid + "&version=" },
                        new[] { "RateUsButton", urls + GameServerHost.RateUsPath },
                    };
                    foreach (var page in pages)
                    {
                        game.Run("click MenuDialogPrefab(Clone)/" + page[0]);
                        WaitClosed(game, MenuDialog);
                        Assert.Contains(log, line => line.StartsWith("Application.OpenURL: " + page[1]));
                        game.Run("click " + TopBar + "MenuButton");
                        game.WaitFor(MenuDialog, 2);
                    }
                }
            }
            finally
            {
                Application.logMessageReceived -= record;
            }
        }

        [Fact]
        public void TheFacebookDialogLogsAGuestInWithFacebookAndANewMachineOffersATrialPlay()
        {
            using (var game = new GameSession(o => o.NewMachineId = 2))
            {
                game.WaitFor(FirstLobbyButton);
                // A new player is not told about the new machine.
                Assert.DoesNotContain("GetNewMachineDialogStatus", game.Server.ReceivedCommands);

                game.Run("click " + TopBar + "FacebookFeaturesIcon/FacebookButton");
                game.WaitFor(FacebookDialog, 2);
                game.Run("click Facebook_connection(Clone)/ConnectButton");

                // Back through login as the same player, now on Facebook: a returning player sees the new machine.
                game.WaitFor(NewMachineDialog, 60);
                Assert.Equal(AccountType.Facebook, IocManager.Default.Resolve<ILocalDataSettings>().AccountType);
                Assert.Contains("IsSyncNeeded", game.Server.ReceivedCommands);

                game.Run("click NewMachineDialog(Clone)/PlayNowButton");
                game.WaitFor("PiratesJackpot", 30);
                Assert.Contains(2, SeenNewMachines(game));

                // Leaving the trial slot asks first: Keep Playing stays, Exit goes back to the lobby.
                game.WaitFor(TopBar + "BackButton");
                game.Run("click " + TopBar + "BackButton");
                game.WaitFor(KeepPlayingDialog, 5);
                Assert.Equal("PiratesJackpot", Text(KeepPlayingDialog + "/MachineName"));
                game.Run("click KeepPlayingTrialSlotDialog(Clone)/ContinueButton");
                WaitClosed(game, KeepPlayingDialog);
                Assert.NotNull(GameObject.Find("PiratesJackpot"));

                game.Run("click " + TopBar + "BackButton");
                game.WaitFor(KeepPlayingDialog, 5);
                game.Run("click KeepPlayingTrialSlotDialog(Clone)/ExitButton");
                game.WaitFor(FirstLobbyButton, 30);
                Assert.False(IocManager.Default.Resolve<IUserData>().StateDictionary.ContainsKey("TrialPlayData"));
            }
        }

        [Fact]
        public void TheNewMachineDialogsCloseButtonClosesItAndTellsTheServer()
        {
            using (var game = new GameSession(o => o.NewMachineId = 3))
            {
                game.WaitFor(FirstLobbyButton);
                game.Run("click " + TopBar + "FacebookFeaturesIcon/FacebookButton");
                game.WaitFor(FacebookDialog, 2);
                game.Run("click Facebook_connection(Clone)/ConnectButton");
                game.WaitFor(NewMachineDialog, 60);

                game.Run("click NewMachineDialog(Clone)/CloseButton");
                WaitClosed(game, NewMachineDialog);
                game.WaitUntil(() => SeenNewMachines(game).Contains(3), 5, "NewMachineDialogSeen");
                Assert.NotNull(GameObject.Find(FirstLobbyButton));
            }
        }

        [Fact]
        public void AHighPriorityDialogGoesBeforeTheNormalOnesWaitingAndEachDifferentDialogOfATypeIsShown()
        {
            using (var game = new GameSession())
            {
                game.WaitFor(FirstLobbyButton);
                game.Run("key Escape");
                game.WaitFor(ExitDialog, 2);

                // While the exit prompt is up: two messages of one type with other texts, the first one again, and
                // a high-priority menu.
                var first = new GenericOpenDialogPayload(DialogPriority.Normal, "First", "", "one", "OK");
                Messenger.Default.Publish<BaseOpenDialogPayload>(first);
                Messenger.Default.Publish<BaseOpenDialogPayload>(new GenericOpenDialogPayload(DialogPriority.Normal, "Second", "", "two", "OK"));
                Messenger.Default.Publish<BaseOpenDialogPayload>(new GenericOpenDialogPayload(DialogPriority.Normal, "First", "", "one", "OK"));
                Messenger.Default.Publish<BaseOpenDialogPayload>(new MenuOpenDialogPayload(DialogPriority.High));

                game.Run("click ExitGameDialog(Clone)/NoButton");
                game.WaitFor(MenuDialog, 2);

                // The next dialog keeps the flag that the closed one clears, so the back key closes it.
                game.Run("wait 1");
                Assert.True(IocManager.Default.Resolve<IGameManager>().IsDisplayingDialog);
                game.Run("key Escape");
                game.WaitFor(GenericDialog, 2);
                Assert.Null(GameObject.Find(ExitDialog));
                Assert.Equal("First", Text(GenericDialog + "/Title"));
                Assert.Equal("one", Text(GenericDialog + "/MessageNoSubtitle"));

                // Not dismissible: only its button closes it.
                game.Run("key Escape");
                game.Run("wait 1");
                Assert.NotNull(GameObject.Find(GenericDialog));
                game.Run("click GeneralMessageDialogue(Clone)/OkButton");
                game.Run("wait 1");
                Assert.Equal("Second", Text(GenericDialog + "/Title"));
                game.Run("click GeneralMessageDialogue(Clone)/OkButton");
                WaitClosed(game, GenericDialog);
                Assert.False(IocManager.Default.Resolve<IGameManager>().IsDisplayingDialog);
            }
        }

        private static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<BitMapLabel>().text;
        }

        private static void ClearSessionData()
        {
            var ioc = IocManager.Default;
            var sessionData = new ISessionData[]
            {
                ioc.Resolve<IUserData>(), ioc.Resolve<IGameManager>(), ioc.Resolve<IGlobalNetworkData>(), ioc.Resolve<ILobbyData>(),
                ioc.Resolve<ILocalDataSettings>(), ioc.Resolve<IHotSymbolsManager>(), ioc.Resolve<IRateUsManager>(), ioc.Resolve<IBonusData>(),
            };
            foreach (var data in sessionData.Where(d => d != null))
            {
                data.Reset();
            }
        }

        private static void WaitClosed(GameSession game, string dialog)
        {
            game.WaitUntil(() => GameObject.Find(dialog) == null && !IocManager.Default.Resolve<IGameManager>().IsDisplayingDialog, 2, dialog + " closed");
        }

        private static int[] SeenNewMachines(GameSession game)
        {
            lock (game.Server.State.Sync)
            {
                string uid = IocManager.Default.Resolve<IUserData>().UserId;
                return game.Server.State.UsersByCid[uid].SeenNewMachines.ToArray();
            }
        }

        private static int RemoteConfigRequests(GameSession game)
        {
            return game.Server.ReceivedCommands.Count(c => c == "CMD_REMOTE_CONFIG");
        }
    }
}
