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
    public class DialogTests
    {
        private const string ErrorDialog = "Managers/DialogManager/ErrorDialog(Clone)";
        private const string MaintenanceDialog = "Managers/DialogManager/DownForMaintenanceDialog(Clone)";
        private const string ExitDialog = "Managers/DialogManager/ExitGameDialog(Clone)";
        private const string MenuDialog = "Managers/DialogManager/MenuDialogPrefab(Clone)";
        private const string FacebookDialog = "Managers/DialogManager/Facebook_connection(Clone)";
        private const string NewMachineDialog = "Managers/DialogManager/NewMachineDialog(Clone)";
        private const string KeepPlayingDialog = "Managers/DialogManager/KeepPlayingTrialSlotDialog(Clone)";
        private const string GenericDialog = "Managers/DialogManager/GeneralMessageDialogue(Clone)";
        private const string SessionDialog = "Managers/DialogManager/SessionDialogue(Clone)";
        private const string FirstLobbyButton = "Lobby/ScrollView/Content/LobbyPage(Clone)/Slot1";
        private const string TopBar = "ToolsScene/TopBar/TopBarContainer/";
        private const string LevelUpDialog = "Managers/DialogManager/LevelUpDialog(Clone)";
        private const string SlotUnlockedDialog = "Managers/DialogManager/SlotUnlocked(Clone)";
        private const string PaytableDialog = "Managers/DialogManager/PaytablePrefab(Clone)";
        private const string RateUsDialog = "Managers/DialogManager/RateUsDialog(Clone)";
        private const string MemberCardDialog = "Managers/DialogManager/MemberCardDialog(Clone)";
        private const string RankUpDialog = "Managers/DialogManager/NewRankDialog(Clone)";
        private const string HotSymbolStartDialog = "Managers/DialogManager/HotSymbolDialogue(Clone)";
        private const string HotSymbolStatusDialog = "Managers/DialogManager/HotSymbolPanel(Clone)";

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
        public void AHighPriorityDialogGoesBeforeTheNormalOnesWaitingAndADialogOfAWaitingTypeIsDropped()
        {
            using (var game = new GameSession())
            {
                game.WaitFor(FirstLobbyButton);
                game.Run("key Escape");
                game.WaitFor(ExitDialog, 2);

                // While the exit prompt is up: a message, a second message of its type (dropped, as one of the type
                // waits), and a high-priority menu.
                Messenger.Default.Publish<BaseOpenDialogPayload>(new GenericOpenDialogPayload(DialogPriority.Normal, "First", "", "one", "OK"));
                Messenger.Default.Publish<BaseOpenDialogPayload>(new GenericOpenDialogPayload(DialogPriority.Normal, "Second", "", "two", "OK"));
                Messenger.Default.Publish<BaseOpenDialogPayload>(new MenuOpenDialogPayload(DialogPriority.High));

                game.Run("click ExitGameDialog(Clone)/NoButton");
                game.WaitFor(MenuDialog, 2);

                game.Run("wait 1");
                game.Run("click MenuDialogPrefab(Clone)/CloseButton");
                game.WaitFor(GenericDialog, 2);
                Assert.Null(GameObject.Find(ExitDialog));
                Assert.Equal("First", Text(GenericDialog + "/Title"));
                Assert.Equal("one", Text(GenericDialog + "/MessageNoSubtitle"));

                game.Run("wait 1");
                game.Run("click GeneralMessageDialogue(Clone)/OkButton");
                WaitClosed(game, GenericDialog);
            }
        }

        [Fact]
        public void ASessionEndedElsewhereShowsTheServersMessageAndResumeSignsInAgain()
        {
            using (var game = new GameSession(o => o.AdminUsers = true))
            {
                EnterSlot(game, 1, "MedievalCrown");
                var userData = IocManager.Default.Resolve<IUserData>();
                string endedSignature = userData.SignatureId;
                game.Server.EndSession(userData.UserId, "You are playing on another device.");

                Cheat("4");
                game.Run("click MedievalCrown/BottomBar/SpinButton");
                game.WaitFor(SessionDialog, 30);
                Assert.Equal("You are playing on another device.", Text(SessionDialog + "/Message"));
                // Not dismissible: the back key leaves it up.
                game.Run("key Escape");
                Assert.NotNull(GameObject.Find(SessionDialog));

                game.Run("click SessionDialogue(Clone)/ResumeButton");
                game.WaitFor(FirstLobbyButton, 60);
                Assert.Null(GameObject.Find(SessionDialog));
                Assert.NotEqual(endedSignature, IocManager.Default.Resolve<IUserData>().SignatureId);
            }
        }

        [Fact]
        public void ALevelUpShowsItsPrizesAndCollectingOffersTheMachineItUnlocks()
        {
            using (var game = new GameSession(o => o.AdminUsers = true))
            {
                EnterSlot(game, 1, "MedievalCrown");
                Cheat("7");
                game.Run("click MedievalCrown/BottomBar/SpinButton");

                game.WaitFor(LevelUpDialog, 30);
                Assert.Equal("2", Text(LevelUpDialog + "/LevelText"));
                // Three prizes fill the set of three boxes.
                Assert.Null(GameObject.Find(LevelUpDialog + "/Single/Bonus1"));
                Assert.Equal(new[] { "Level Up Bonus", "2,000", "Max Bet", "10", "Max Lines", "20 Lines" },
                    Enumerable.Range(1, 3).SelectMany(i => new[] { Text(LevelUpDialog + "/Triple/Bonus" + i + "/Title"), Text(LevelUpDialog + "/Triple/Bonus" + i + "/Bonus") }));
                Assert.NotNull(GameObject.Find(LevelUpDialog + "/Triple/Bonus1/CoinsBonus"));
                // A guest has nothing to share to.
                Assert.Null(GameObject.Find(LevelUpDialog + "/ShareButton"));

                // Level 2 opens machine 4: Collect leads to its dialog, whose Play goes into it.
                game.Run("click LevelUpDialog(Clone)/CollectButton");
                game.WaitFor(SlotUnlockedDialog, 5);
                game.WaitUntil(() => GameObject.Find(LevelUpDialog) == null, 1, "the level-up dialog gone");
                game.Run("click SlotUnlocked(Clone)/PlayButton");
                game.WaitFor("BaseSlotMachine/BottomBar", 30);
                Assert.Equal(4, IocManager.Default.Resolve<IGameManager>().CurrentMachineId);
                Assert.Null(GameObject.Find(SlotUnlockedDialog));

                // There the prizes go on: the bar shows the server's balance and the new level.
                game.WaitUntil(() => IocManager.Default.Resolve<IGameManager>().PlayLevelUpAnimationPayload == null && SpinButtonEnabled("BaseSlotMachine"), 20, "the prizes given");
                AssertServersBalance(game);
                Assert.Equal("2", Text(TopBar + "ExperienceBar/Level"));
            }
        }

        [Fact]
        public void ThePaytableShowsTheMachinesPagesAndGivesThemBackWhenClosed()
        {
            using (var game = new GameSession())
            {
                EnterSlot(game, 1, "MedievalCrown");

                foreach (string close in new[] { "click PaytablePrefab(Clone)/CloseButton", "key Escape" })
                {
                    game.Run("click MedievalCrown/BottomBar/PayTableButton");
                    game.WaitFor(PaytableDialog, 2);
                    Assert.Equal(3, GameObject.Find(PaytableDialog + "/ScrollView/Content").transform.childCount);
                    Assert.Equal(3, GameObject.Find(PaytableDialog + "/Indicator").GetComponentsInChildren<MeshFilter>().Count(m => m.name.StartsWith("LobbyIndicatorEmpty")));
                    Assert.False(SpinButtonEnabled("MedievalCrown"));

                    // The X and the back key both close it; the pages go back to the machine, hidden, and the bar wakes.
                    game.Run(close);
                    WaitClosed(game, PaytableDialog);
                    Assert.Equal(3, UnityEngine.Object.FindObjectOfType<cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts.SlotMachineManager>().PaytablePages
                        .Count(p => !p.activeSelf && p.transform.parent.name == "MedievalCrown"));
                    Assert.True(SpinButtonEnabled("MedievalCrown"));
                }
            }
        }

        [Fact]
        public void AfterTheConfigsSpinCountTheNextLevelUpAsksForARatingAndRateOpensTheStore()
        {
            var log = new List<string>();
            LogCallback record = (text, stack, type) => log.Add(text);
            Application.logMessageReceived += record;
            try
            {
                using (var game = new GameSession(o => o.AdminUsers = true))
                {
                    EnterSlot(game, 1, "MedievalCrown");
                    var gameManager = IocManager.Default.Resolve<IGameManager>();

                    // RateUsSpinCount is 50: 49 spins, then one that levels up.
                    while (gameManager.SessionSpinCount < 49)
                    {
                        Cheat("4");
                        game.Run("click MedievalCrown/BottomBar/SpinButton");
                        game.WaitUntil(() => !SpinButtonEnabled("MedievalCrown"), 5, "the spin started");
                        game.WaitUntil(() => SpinButtonEnabled("MedievalCrown"), 30, "the spin ended");
                    }
                    Cheat("7");
                    game.Run("click MedievalCrown/BottomBar/SpinButton");
                    game.WaitFor(LevelUpDialog, 30);
                    game.Run("click LevelUpDialog(Clone)/CollectButton");

                    // The unlocked machine's dialog comes first; Not Now closes it, and the rating request follows.
                    game.WaitFor(SlotUnlockedDialog, 5);
                    game.Run("click SlotUnlocked(Clone)/NotNowButton");
                    game.WaitFor(RateUsDialog, 5);
                    Assert.NotNull(GameObject.Find("MedievalCrown/BottomBar"));

                    game.Run("click RateUsDialog(Clone)/RateButton");
                    WaitClosed(game, RateUsDialog);
                    Assert.True(IocManager.Default.Resolve<ILocalDataSettings>().IsUserRatedUs);
                    Assert.Contains("Application.OpenURL: http://127.0.0.1:" + GameServerOptions.DefaultPort + GameServerHost.RateUsPath, log);
                }
            }
            finally
            {
                Application.logMessageReceived -= record;
            }
        }

        [Fact]
        public void TheMemberCardShowsTheRankAndItsBenefitsPage()
        {
            using (var game = new GameSession())
            {
                game.WaitFor(FirstLobbyButton);
                game.Run("click " + TopBar + "MoneyBar/Coin/Button");
                game.WaitFor(MemberCardDialog, 2);

                // A new player: the first rank, no points of the next rank's 100.
                Assert.Equal("Iron", Text(MemberCardDialog + "/CardPoints/RankName"));
                Assert.Equal("0/100", Text(MemberCardDialog + "/CardPoints/CurrentPoints"));
                Assert.Equal("100 more Member Card points to next rank", Text(MemberCardDialog + "/CardPoints/PointsToNext"));
                Assert.Null(GameObject.Find(MemberCardDialog + "/CardBenefits"));

                // Benefits turns to the page of every rank's rewards, Back turns back.
                game.Run("click MemberCardDialog(Clone)/CardPoints/BenefitsButton");
                Assert.Null(GameObject.Find(MemberCardDialog + "/CardPoints"));
                Assert.Equal("2", Text(MemberCardDialog + "/CardBenefits/Columns/Bronze/GiftSpinBet"));
                Assert.Equal("1.1", Text(MemberCardDialog + "/CardBenefits/Columns/Bronze/StatusPointMultiplier"));
                game.Run("click MemberCardDialog(Clone)/CardBenefits/BackButton");
                Assert.NotNull(GameObject.Find(MemberCardDialog + "/CardPoints"));
                Assert.Null(GameObject.Find(MemberCardDialog + "/CardBenefits"));

                game.Run("click MemberCardDialog(Clone)/CloseButton");
                WaitClosed(game, MemberCardDialog);
            }
        }

        [Fact]
        public void ARankRisenSinceTheLastLoginShowsTheNewCardAndItsShareIsSent()
        {
            using (var game = new GameSession())
            {
                game.WaitFor(FirstLobbyButton);
                string uid = IocManager.Default.Resolve<IUserData>().UserId;
                // The points of the second rank, earned since this login.
                lock (game.Server.State.Sync)
                {
                    game.Server.State.UsersByCid[uid].RankPoints = 100;
                }

                // The next login (here into Facebook, where sharing is on) tells of the rise.
                game.Run("click " + TopBar + "FacebookFeaturesIcon/FacebookButton");
                game.WaitFor(FacebookDialog, 2);
                game.Run("click Facebook_connection(Clone)/ConnectButton");
                game.WaitFor(RankUpDialog, 60);

                Assert.Equal("card_front_bronze", GameObject.Find(RankUpDialog + "/FrontCard").GetComponent<SpriteRenderer>().sprite.name);
                Assert.Equal(new[] { "+1500%", "2", "1.1", "1.05" },
                    new[] { "HourlyBonus", "GiftSpinBet", "StatusPointMultiplier", "CoinPackageMultiplier" }.Select(l => Text(RankUpDialog + "/" + l)));
                Assert.True(GameObject.Find(RankUpDialog + "/ShareButton").GetComponent<ToggleButtonCommand>().Checked);

                game.Run("click NewRankDialog(Clone)/GreatButton");
                WaitClosed(game, RankUpDialog);
                game.WaitUntil(() => game.Server.AnalyticsEvents.Any(e => e.Command == "CMD_SHARE_ACTION"), 10, "the share");
            }
        }

        [Fact]
        public void AHotSymbolsPanelShowsItsPotWhenPressed()
        {
            using (var game = new GameSession(o => o.AdminUsers = true))
            {
                EnterSlot(game, 1, "MedievalCrown");
                // Five H2 on a line make H2 hot.
                Cheat("6");
                game.Run("click MedievalCrown/BottomBar/SpinButton");
                game.WaitFor(HotSymbolStartDialog, 30);

                // Dismissible: the back key closes the start dialog, and the machine's panel shows the symbol's pot.
                game.Run("key Escape");
                WaitClosed(game, HotSymbolStartDialog);
                game.WaitFor("MedievalCrown/HotSymbols/HotSymbolSlotComponent(Clone)", 5);
                string pot = Text("MedievalCrown/HotSymbols/HotSymbolSlotComponent(Clone)/Bonus");

                game.Run("click MedievalCrown/HotSymbols/HotSymbolSlotComponent(Clone)");
                game.WaitFor(HotSymbolStatusDialog, 2);
                Assert.Equal(pot.TrimStart('$'), Text(HotSymbolStatusDialog + "/Bonus"));
                game.Run("click HotSymbolPanel(Clone)/ContinueButton");
                WaitClosed(game, HotSymbolStatusDialog);
            }
        }

        private static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<BitMapLabel>().text;
        }

        /// <summary>
        /// Opens the machine at this lobby place and waits until its bar takes input.
        /// </summary>
        private static void EnterSlot(GameSession game, int lobbyPlace, string scene)
        {
            game.TurnLobbyTo(0);
            game.Run("click Lobby/ScrollView/Content/LobbyPage(Clone)/Slot" + lobbyPlace);
            game.WaitFor(scene + "/BottomBar", 30);
            game.WaitUntil(() => SpinButtonEnabled(scene), 10, scene + " ready");
            game.Run("wait 1");
        }

        /// <summary>
        /// The client's own cheat value (the admin panel's number keys), sent with the next spin; the server honours it for
        /// admins.
        /// </summary>
        private static void Cheat(string cheat)
        {
            IocManager.Default.Resolve<IGameManager>().CurrentCheatNumber = cheat;
        }

        /// <summary>
        /// Once the bar's count has ended, it shows the server's balance.
        /// </summary>
        private static void AssertServersBalance(GameSession game)
        {
            game.Run("wait 2");
            long balance = game.Server.BalanceOf(IocManager.Default.Resolve<IUserData>().UserId);
            Assert.Equal("$" + balance.ToString("N0", System.Globalization.CultureInfo.InvariantCulture), Text(TopBar + "MoneyBar/MoneyText"));
        }

        private static bool SpinButtonEnabled(string scene)
        {
            GameObject button = GameObject.Find(scene + "/BottomBar/SpinButton");
            return button != null && button.GetComponent<ToggleButtonCommand>().IsEnabled;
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
