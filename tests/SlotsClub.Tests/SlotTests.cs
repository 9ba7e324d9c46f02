using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Assets.Common.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HotSymbolsDialogs;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using GameServer;
using UnityEngine;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The slot machines, their bottom bar and the hot symbols: each job from the player's start, entering a machine from
    /// the lobby and spinning against the server stand-in. A test forces the outcome of a spin with the cheat value the
    /// client sends (the admin panel's cheats, which the server honours for admins; see GameServer.SlotEngine).
    /// </summary>
    [Collection("Player")]
    public class SlotTests
    {
        private const string Page = "Lobby/ScrollView/Content/LobbyPage(Clone)";
        private const string MoneyText = "ToolsScene/TopBar/TopBarContainer/MoneyBar/MoneyText";
        private const string XpText = "ToolsScene/TopBar/TopBarContainer/ExperienceBar/Text";
        private const string LevelText = "ToolsScene/TopBar/TopBarContainer/ExperienceBar/Level";
        private const string BackButton = "ToolsScene/TopBar/TopBarContainer/BackButton";

        [Fact]
        public void ASpinTakesTheBetStopsOnTheServersSymbolsAndPaysItsWinningLines()
        {
            using (var game = new GameSession(o => { o.StartBalance = 5000; o.AdminUsers = true; }))
            using (var log = new PayloadLog())
            {
                string bar = Enter(game, log, 1, "MedievalCrown") + "/BottomBar";
                string uid = IocManager.Default.Resolve<IUserData>().UserId;
                Assert.Equal("$1", Label(bar + "/BetLabel"));
                Assert.Equal("20", Label(bar + "/LinesLabel"));

                // Bet up and down; the pay lines shown for a change are the current lines, not as many as the bet.
                game.Run("click " + bar + "/BetIncButton");
                Assert.Equal("$2", Label(bar + "/BetLabel"));
                Assert.Equal("$40", Label(bar + "/TotalBetLabel"));
                Assert.Equal(20, ShownLines("MedievalCrown"));
                game.Run("click " + bar + "/BetDecButton");
                Assert.Equal("$1", Label(bar + "/BetLabel"));

                // Lines down and up, by five.
                game.Run("click " + bar + "/LineDecButton");
                Assert.Equal("15", Label(bar + "/LinesLabel"));
                Assert.Equal(15, ShownLines("MedievalCrown"));
                game.Run("click " + bar + "/LineIncButton");
                Assert.Equal("20", Label(bar + "/LinesLabel"));

                // Max lines sets the most lines the balance pays for, and spins: the bet leaves the balance at once.
                Cheat("5");
                game.Run("click " + bar + "/MaxLinesButton");
                Assert.Equal("$4,980", Label(MoneyText));
                SpinResultObj result = WaitForSpinEnd(game, log);

                // The reels stop on the server's symbols, cell index reel * 3 + row.
                string[] layout = SlotEngine.CheatLayout("5");
                Assert.Equal(layout, result.ListSymbols);
                Assert.Equal(layout.Select(s => "Icon" + s).ToArray(), VisibleSymbols());

                // The machine's first spin was reported with the lobby tap that opened it, its name and unlock level.
                var firstSpin = game.Server.AnalyticsEvents.Single(e => e.Get("data") == ((int) MixPanelEvent.MACHINE_FIRST_SPIN).ToString());
                Assert.Contains("\"Trigger\":\"Machine Logo Button\",\"Machine Name\":\"MedievalCrown\",\"Machine Unlock Level\":1,", firstSpin.Fields[1].Value);

                // The win is the server's, its lines show in turn, and the balance and experience follow.
                long win = SlotEngine.EvaluateLines(layout, 20, 1).Sum(l => l.Amount);
                Assert.True(win > 0);
                Assert.Equal(5000 - 20 + win, game.Server.BalanceOf(uid));
                Assert.Equal(Money(win), Label(bar + "/WinLabel"));
                game.WaitUntil(() => GameObject.Find("MedievalCrown/Lines/Line1") != null, 5, "winning line 1 shown");
                Assert.NotNull(GameObject.Find("MedievalCrown/SpinManager/Symbols/Symbol1"));
                game.WaitUntil(() => Label(MoneyText) == Money(5000 - 20 + win), 5, "balance counted up");
                game.WaitUntil(() => Label(XpText) == "20/2,000", 5, "experience of the bet");
            }
        }

        [Fact]
        public void EachMachineSpinsWithItsOwnParts()
        {
            using (var game = new GameSession(o => { o.StartBalance = 500000; o.AdminUsers = true; }))
            using (var log = new PayloadLog())
            {
                // MedievalCrown: the flag camera, off while the scene fades in, comes on.
                Enter(game, log, 1, "MedievalCrown");
                Assert.NotNull(GameObject.Find("MedievalCrown/FlagCamera"));
                Cheat("4");
                Spin(game, log, "MedievalCrown");
                Back(game);

                // PiratesJackpot: its progressive jackpot shows the server's pot and follows it after a spin.
                Enter(game, log, 2, "PiratesJackpot");
                string jackpotLabel = "PiratesJackpot/SlotJackpot(Clone)/Label";
                Assert.Equal(Money(JackpotOf(game, 2)), Label(jackpotLabel));
                Cheat("4");
                Spin(game, log, "PiratesJackpot");
                game.WaitUntil(() => Label(jackpotLabel) == Money(JackpotOf(game, 2)), 5, "jackpot counted up");
                Back(game);

                // DiamondRush: diamonds on reels 1-3 fill the barrels; full barrels win their mini jackpots.
                Enter(game, log, 4, "DiamondRush");
                Cheat("8");
                SpinResultObj diamonds = Spin(game, log, "DiamondRush", false);
                var jackpot = (JackpotOpenDialogPayload)log.WaitFor(game, p => p is JackpotOpenDialogPayload, 30);
                Assert.Equal(diamonds.PersonalJackpot.ReelJackpots.Last(r => r.WinAmount > 0).WinAmount, jackpot.JackpotAmount);
                for (int i = 0; i < 3; i++)
                {
                    Assert.Null(GameObject.Find("DiamondRush/Barrels/Barrel" + i));
                    Assert.Equal(Money(diamonds.PersonalJackpot.ReelJackpots[i].ReelPot), Label("DiamondRush/MiniJackpots/Label" + i));
                }
                DismissDialog(game, "Jackpot(Clone)/ContinueButton");
                AssertServersBalance(game);
                Back(game);

                // GoldenDynasty: the tiles fall and land on the server's symbols; a spin with free spins is a cascade,
                // one more lamp for each step.
                Enter(game, log, 3, "GoldenDynasty");
                Cheat("2");
                SpinResultObj cascade = Spin(game, log, "GoldenDynasty");
                Assert.Equal(cascade.ListSymbols.Select(s => "Icon" + s).ToArray(), VisibleSymbols());
                game.WaitUntil(() => log.Count<UpdateButtonsStatePayload>(p => p.IsEnabled) > 0 && IsSpinButtonEnabled("GoldenDynasty"), 120, "cascade over");
                // The scatters' tiles and each win's broke and new ones fell: the reels end on the last step's symbols.
                Assert.Equal(cascade.FreeSpinsResults.Last().ListSymbols.Select(s => "Icon" + s).ToArray(), VisibleSymbols());
                var reel = UnityEngine.Object.FindObjectOfType<SpinManager>().Reels[0];
                Assert.Equal(new[] { 1.6f, 0f, -1.6f }, reel.Cells.Select(c => (float)Math.Round(c.localPosition.y, 2)).ToArray());
                Assert.Equal(5, (int)IocManager.Default.Resolve<IUserData>().StateDictionary["LampState"]);
            }
        }

        [Fact]
        public void FreeSpinsCountDownAndEndWithTheirTotal()
        {
            using (var game = new GameSession(o => { o.StartBalance = 5000; o.AdminUsers = true; }))
            using (var log = new PayloadLog())
            {
                Enter(game, log, 1, "MedievalCrown");
                string uid = IocManager.Default.Resolve<IUserData>().UserId;
                Cheat("2");
                SpinResultObj trigger = Spin(game, log, "MedievalCrown", false);
                Assert.Equal(10, trigger.FreeSpinsResults.Length);

                // The round plays itself with the results the trigger brought: no more spins go to the server.
                int spins = game.Server.ReceivedCommands.Count(c => c == "spin");
                game.WaitFor("MedievalCrown/FreeSpins/CountPanel", 10);
                game.WaitUntil(() => Label("MedievalCrown/FreeSpins/CountPanel/SpinsLeft") == "5", 60, "five free spins left");
                var end = (FreeSpinsEndOpenDialogPayload)log.WaitFor(game, p => p is FreeSpinsEndOpenDialogPayload, 120);
                Assert.Equal(spins, game.Server.ReceivedCommands.Count(c => c == "spin"));
                Assert.Equal(trigger.FreeSpinsWon, end.TotalWin);
                Assert.Equal(10, end.TotalFreeSpins);
                Assert.Equal(5000 - 20 + trigger.TotalWon + trigger.FreeSpinsWon, game.Server.BalanceOf(uid));
                Assert.Null(GameObject.Find("MedievalCrown/FreeSpins/CountPanel"));

                // The end dialog shows the round and its total; the back key closes it, and the bar shows the server's balance.
                string endDialog = "Managers/DialogManager/FreeSpinsEndDialog(Clone)";
                game.WaitFor(endDialog, 10);
                Assert.Equal("10", Label(endDialog + "/FreeSpinsNum"));
                game.WaitUntil(() => Label(endDialog + "/TotalWin") == Money(trigger.FreeSpinsWon), 5, "the total counted up");
                game.Run("key Escape");
                game.WaitUntil(() => GameObject.Find(endDialog) == null, 2, "the end dialog closed");
                game.WaitUntil(() => IsSpinButtonEnabled("MedievalCrown"), 10, "spin button enabled");
                AssertServersBalance(game);
            }
        }

        [Fact]
        public void ABigWinPlaysItsShowAndAJackpotOpensItsDialogWithTheServersAmount()
        {
            using (var game = new GameSession(o => { o.StartBalance = 5000; o.AdminUsers = true; }))
            using (var log = new PayloadLog())
            {
                Enter(game, log, 2, "PiratesJackpot");

                // Wilds across a line: the jackpot show, then the dialog with what the server paid.
                Cheat("0");
                game.Run("click PiratesJackpot/BottomBar/SpinButton");
                SpinResultObj jackpot = log.WaitFor<SpinResultObj>(game, r => r.IsJackPot, 10);
                game.WaitFor("PiratesJackpot/JackpotElements", 10);
                var dialog = (JackpotOpenDialogPayload)log.WaitFor(game, p => p is JackpotOpenDialogPayload, 10);
                Assert.Equal(jackpot.TotalWon, dialog.JackpotAmount);
                Assert.True(dialog.JackpotAmount > ServerState.JackpotSeedOf(2));
                string jackpotDialog = "Managers/DialogManager/Jackpot(Clone)";
                game.WaitUntil(() => Label(jackpotDialog + "/TotalWon") == Money(dialog.JackpotAmount).Substring(1), 15, "the jackpot counted up");

                // Not dismissible: the back key leaves it. Continue ends the spin; the wilds' line of five also made
                // a hot symbol, whose dialog waited behind. The bar shows the server's balance.
                game.Run("key Escape");
                game.Run("wait 1");
                Assert.NotNull(GameObject.Find(jackpotDialog));
                DismissDialog(game, "Jackpot(Clone)/ContinueButton");
                game.WaitFor("Managers/DialogManager/HotSymbolDialogue(Clone)/StartButton", 10);
                Assert.NotNull(GameObject.Find("Managers/DialogManager/HotSymbolDialogue(Clone)/Icon").GetComponent<SpriteRenderer>().sprite);
                DismissDialog(game, "HotSymbolDialogue(Clone)/StartButton");
                game.WaitUntil(() => IsSpinButtonEnabled("PiratesJackpot"), 10, "spin button enabled");
                AssertServersBalance(game);

                // Five H1 on every line: the coins fountain and the counter up to the win.
                Cheat("1");
                game.Run("click PiratesJackpot/BottomBar/SpinButton");
                SpinResultObj bigWin = log.WaitFor<SpinResultObj>(game, r => r != jackpot, 10);
                game.WaitFor("PiratesJackpot/Winnings/BigWinCoins", 10);
                game.WaitUntil(() => Label("PiratesJackpot/Winnings/WinCounterLabel") == Money(bigWin.TotalWon), 10, "counted up to the win");
                WaitForSpinEnd(game, log);
                Assert.True(log.Last<SpinStopAnimationEndedPayload>().IsBigWin);
                Assert.Null(GameObject.Find("PiratesJackpot/Winnings/BigWinCoins"));
            }
        }

        [Fact]
        public void AHotSymbolStartsFromASpinAndItsPotIsCollected()
        {
            using (var game = new GameSession(o => { o.StartBalance = 5000; o.AdminUsers = true; }))
            using (var log = new PayloadLog())
            {
                Enter(game, log, 1, "MedievalCrown");
                string uid = IocManager.Default.Resolve<IUserData>().UserId;
                var hotSymbols = IocManager.Default.Resolve<IHotSymbolsManager>();

                // Five H2 on a line make H2 hot on this machine (the reply's fireSym); its cells light up.
                Cheat("6");
                Spin(game, log, "MedievalCrown", false);
                Assert.True(hotSymbols.IsMachineHotSymbolActive(1));
                Assert.Contains(UnityEngine.Object.FindObjectOfType<SpinManager>().HotSymbols, h => h.gameObject.activeInHierarchy);
                log.WaitFor(game, p => p is StartHotSymbolsOpenDialogPayload, 30);
                DismissDialog(game, "HotSymbolDialogue(Clone)/StartButton");
                game.WaitFor("MedievalCrown/HotSymbols/HotSymbolSlotComponent(Clone)", 5);

                // Each spin counts it down and adds to its pot, until the pot is collected; a tap on the panel shows
                // the pot so far.
                Cheat("4");
                Spin(game, log, "MedievalCrown");
                game.Run("click MedievalCrown/HotSymbols/HotSymbolSlotComponent(Clone)");
                Assert.Equal(hotSymbols.MachineHotSymbolById(1).BonusPot, log.WaitFor<StatusHotSymbolsOpenDialogPayload>(game, p => true, 10).Bonus);
                DismissDialog(game, "HotSymbolPanel(Clone)/ContinueButton");
                while (hotSymbols.MachineHotSymbolById(1).SpinsLeft > 0)
                {
                    Cheat("4");
                    Spin(game, log, "MedievalCrown");
                }
                long pot = hotSymbols.MachineHotSymbolById(1).BonusPot;
                Assert.True(pot > 0);
                Assert.Equal(pot, log.WaitFor<CollectHotSymbolsOpenDialogPayload>(game, p => true, 10).BonusAmount);
                long before = game.Server.BalanceOf(uid);
                DismissDialog(game, "HotSymbolCollect(Clone)/CollectButton");
                game.WaitUntil(() => game.Server.ReceivedCommands.Contains("CollectFireBonus"), 10, "collect sent");
                game.WaitUntil(() => !hotSymbols.IsMachineHotSymbolActive(1), 10, "hot symbol ended");
                Assert.Equal(before + pot, game.Server.BalanceOf(uid));
                game.WaitUntil(() => GameObject.Find("MedievalCrown/HotSymbols/HotSymbolSlotComponent(Clone)") == null, 5, "panel gone");
            }
        }

        [Fact]
        public void ALevelUpFromASpinOpensItsDialogAndUnlocksTheServersNextMachine()
        {
            using (var game = new GameSession(o => { o.StartBalance = 5000; o.AdminUsers = true; }))
            using (var log = new PayloadLog())
            {
                Enter(game, log, 1, "MedievalCrown");
                Cheat("7");
                Spin(game, log, "MedievalCrown", false);

                var levelUp = (LevelUpOpenDialogPayload)log.WaitFor(game, p => p is LevelUpOpenDialogPayload, 10);
                Assert.Equal(2, levelUp.LevelUpBonusEventData.Level);

                // The server opens machine 4 at level 2: its dialog follows the level-up dialog.
                DismissDialog(game, "LevelUpDialog(Clone)/CollectButton");
                var unlocked = (NewMachineOpenDialogPayload)log.WaitFor(game, p => p is NewMachineOpenDialogPayload, 10);
                Assert.Equal(Catalog.LevelTwoMachineId, unlocked.MachineId);

                // Not Now: the prizes go on here, and the bar shows the server's balance and level; back in the lobby
                // the unlocked machine opens.
                DismissDialog(game, "SlotUnlocked(Clone)/NotNowButton");
                game.WaitUntil(() => IocManager.Default.Resolve<IGameManager>().PlayLevelUpAnimationPayload == null && IsSpinButtonEnabled("MedievalCrown"), 20, "the prizes given");
                AssertServersBalance(game);
                Assert.Equal("2", Label(LevelText));
                Back(game);
                Enter(game, log, 5, "BaseSlotMachine");
                Assert.Equal(Catalog.LevelTwoMachineId, IocManager.Default.Resolve<IGameManager>().CurrentMachineId);
            }
        }

        [Fact]
        public void ASpinTheBalanceCannotPayOpensTheBuyCoinsPathInstead()
        {
            using (var game = new GameSession(o => o.StartBalance = 3))
            using (var log = new PayloadLog())
            {
                Enter(game, log, 1, "MedievalCrown");
                Assert.Equal("$1", Label("MedievalCrown/BottomBar/BetLabel"));
                Assert.Equal("5", Label("MedievalCrown/BottomBar/LinesLabel"));

                game.Run("click MedievalCrown/BottomBar/SpinButton");
                log.WaitFor(game, p => p is BuyButtonPayload, 5);
                Assert.Equal(0, log.Count<StartSpinningSlotPayload>(p => true));
                Assert.DoesNotContain("spin", game.Server.ReceivedCommands);
                Assert.Equal("$3", Label(MoneyText));
            }
        }

        [Fact]
        public void ASpinTheServerRefusesShowsNoWinAndGivesTheBarBack()
        {
            using (var game = new GameSession(o => { o.StartBalance = 5000; o.AdminUsers = true; }))
            using (var log = new PayloadLog())
            {
                Enter(game, log, 2, "PiratesJackpot");
                string uid = IocManager.Default.Resolve<IUserData>().UserId;
                Cheat("5");
                Spin(game, log, "PiratesJackpot");
                Assert.NotEqual("$0", Label("PiratesJackpot/BottomBar/WinLabel"));

                // The server's balance no longer pays the bet: the spin comes back as an error.
                lock (game.Server.State.Sync)
                {
                    game.Server.State.FindUser(uid).Balance = 0;
                }
                int stops = log.Count<OnSpinStoppedSlotPayload>(p => true);
                int wins = log.Count<DisplayWinSlotRoomPayload>(p => true);
                game.Run("click PiratesJackpot/BottomBar/SpinButton");
                log.WaitFor(game, p => p is ErrorOpenDialogPayload, 10);

                // One stop, showing no win: the previous spin's win and jackpot are not played again.
                Assert.Equal(stops + 1, log.Count<OnSpinStoppedSlotPayload>(p => true));
                Assert.Equal(new long[] { 0 }, log.All<DisplayWinSlotRoomPayload>().Skip(wins).Select(p => p.WinAmount).ToArray());
                Assert.Equal("$0", Label("PiratesJackpot/BottomBar/WinLabel"));
                Assert.Equal(0, log.Count<JackpotOpenDialogPayload>(p => true));
                Assert.False(GameObject.Find("PiratesJackpot/BottomBar/SpinButton").GetComponent<ToggleButtonCommand>().Checked);
            }
        }

        #region Helpers

        /// <summary>
        /// Opens the machine at this lobby place from the lobby and waits until its scene is in and its bar takes input.
        /// </summary>
        private static string Enter(GameSession game, PayloadLog log, int lobbyPlace, string scene)
        {
            string button = Page + "/Slot" + lobbyPlace;
            game.WaitFor(button, 90);
            game.TurnLobbyTo(0);
            int scenes = log.Count<SceneInitCompletePayload>(p => true);
            game.Run("click " + button);
            game.WaitFor(scene + "/BottomBar", 30);
            game.WaitUntil(() => IsSpinButtonEnabled(scene) && log.Count<SceneInitCompletePayload>(p => true) > scenes, 10, scene + " ready");
            game.Run("wait 1");
            return scene;
        }

        private static void Back(GameSession game)
        {
            game.Run("click " + BackButton);
            game.WaitFor(Page + "/Slot1", 30);
        }

        /// <summary>
        /// Once the bar's count has ended, it shows the server's balance.
        /// </summary>
        private static void AssertServersBalance(GameSession game)
        {
            game.Run("wait 2");
            Assert.Equal(Money(game.Server.BalanceOf(IocManager.Default.Resolve<IUserData>().UserId)), Label(MoneyText));
        }

        private static void Cheat(string cheat)
        {
            IocManager.Default.Resolve<IGameManager>().CurrentCheatNumber = cheat;
        }

        /// <summary>
        /// Presses spin and waits for the result; with <paramref name="toEnd"/>, also until the spin has ended.
        /// </summary>
        private static SpinResultObj Spin(GameSession game, PayloadLog log, string scene, bool toEnd = true)
        {
            int results = log.Count<SpinResultObj>(r => true);
            game.Run("click " + scene + "/BottomBar/SpinButton");
            if (toEnd)
            {
                return WaitForSpinEnd(game, log);
            }
            game.WaitUntil(() => log.Count<OnSpinStoppedSlotPayload>(p => true) > 0 && log.Count<SpinResultObj>(r => true) > results
                && log.LastIndexOf<OnSpinStoppedSlotPayload>() > log.LastIndexOf<SpinResultObj>(), 30, "reels stopped");
            return log.Last<SpinResultObj>();
        }

        private static SpinResultObj WaitForSpinEnd(GameSession game, PayloadLog log)
        {
            int ends = log.Count<SpinStopAnimationEndedPayload>(p => true);
            game.WaitUntil(() => log.Count<SpinStopAnimationEndedPayload>(p => true) > ends, 60, "spin ended");
            game.Run("wait 0.5");
            return log.Last<SpinResultObj>();
        }

        private static void DismissDialog(GameSession game, string button)
        {
            game.WaitFor(button, 10);
            game.Run("click " + button);
        }

        private static bool IsSpinButtonEnabled(string scene)
        {
            GameObject button = GameObject.Find(scene + "/BottomBar/SpinButton");
            return button != null && button.GetComponent<ToggleButtonCommand>().IsEnabled;
        }

        private static long JackpotOf(GameSession game, int machineId)
        {
            lock (game.Server.State.Sync)
            {
                return game.Server.State.Jackpots[machineId];
            }
        }

        /// <summary>
        /// The sprites of the fifteen visible cells, by cell index reel * 3 + row.
        /// </summary>
        private static string[] VisibleSymbols()
        {
            SlotReelBase[] reels = UnityEngine.Object.FindObjectOfType<SpinManager>().Reels;
            return Enumerable.Range(0, 15)
                .Select(i => reels[i / 3].GetCellByIndex(i).GetComponent<SpriteRenderer>().sprite.name)
                .ToArray();
        }

        private static int ShownLines(string scene)
        {
            return Enumerable.Range(1, 20).Count(n => GameObject.Find(scene + "/Lines/Line" + n) != null);
        }

        private static string Label(string path)
        {
            GameObject label = GameObject.Find(path);
            return label != null ? label.GetComponent<BitMapLabel>().text : null;
        }

        private static string Money(long amount)
        {
            return "$" + amount.ToString("N0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Every payload published on the game's message bus while it lives, in order.
        /// </summary>
        private sealed class PayloadLog : IDisposable
        {
            private readonly List<object> _payloads = new List<object>();
            private readonly Action<object> _handler;

            public PayloadLog()
            {
                _handler = p => _payloads.Add(p);
                Messenger.Default.Subscribe(_handler);
            }

            public IEnumerable<T> All<T>()
            {
                return _payloads.OfType<T>();
            }

            public int Count<T>(Func<T, bool> match)
            {
                return _payloads.OfType<T>().Count(match);
            }

            public T Last<T>()
            {
                return _payloads.OfType<T>().Last();
            }

            public int LastIndexOf<T>()
            {
                return _payloads.FindLastIndex(p => p is T);
            }

            public object WaitFor(GameSession game, Func<object, bool> match, float seconds)
            {
                object found = null;
                game.WaitUntil(() => (found = _payloads.FirstOrDefault(match)) != null, seconds, "payload");
                return found;
            }

            public T WaitFor<T>(GameSession game, Func<T, bool> match, float seconds)
            {
                return (T)WaitFor(game, p => p is T && match((T)p), seconds);
            }

            public void Dispose()
            {
                Messenger.Default.Unsubscribe(_handler);
            }
        }

        #endregion
    }
}
