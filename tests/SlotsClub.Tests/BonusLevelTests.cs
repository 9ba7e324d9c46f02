using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Modularity;
using cyreno.Infr.Client.Common.Slots.BonusLevel;
using cyreno.SlotsClub.Assets.BonusLevels.ArabianBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.BrainsBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.ChristmasBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views;
using cyreno.SlotsClub.Assets.BonusLevels.FarmBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.MedievalBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.PiratesBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using UnityEngine;
using UnityPlayer;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The bonus levels: the randomizer's split of a bonus win, then each level played from the player's start
    /// (machine, a spin forced to a bonus with the client's cheat, the start dialog, the level's clicks, the end
    /// dialog, back in the slot) with the balance grown by the level's total.
    /// </summary>
    [Collection("Player")]
    public class BonusLevelTests
    {
        /// <summary>
        /// The server stand-in's cheat value that lands three bonus scatters.
        /// </summary>
        private const string BonusCheat = "3";

        /// <summary>
        /// The server stand-in's cheat value that grants the experience of the next level.
        /// </summary>
        private const string LevelUpCheat = "7";

        #region The randomizer's split

        [Fact]
        public void TheWinIsSplitIntoTheClicksWithinTheClickRules()
        {
            for (var luck = 5; luck <= 50; luck += 5)
            {
                long total = luck * 20;
                var randomizer = BonusLevelRandomizerFactory.GetSlotsClubRandomizer(5, 50, luck, 3, 8, total);

                var clicks = randomizer.GetClicksCount(0.3);
                var wins = randomizer.GetWinnings(total, clicks, false, 0.3);

                // Between the fewest and most clicks, each win worth 4 bet units on average, and every
                // unit of the total paid once.
                Assert.InRange(clicks, 3, 8);
                Assert.True(total / clicks >= 4);
                Assert.Equal(clicks, wins.Count);
                Assert.Equal(total, wins.Sum());
                Assert.All(wins, w => Assert.True(w >= 1));
            }

            // A total too small for the fewest clicks is paid in fewer, richer clicks.
            var poor = BonusLevelRandomizerFactory.GetSlotsClubRandomizer(5, 50, 50, 5, 8, 10);
            Assert.Equal(2, poor.GetClicksCount(0.3));
        }

        [Fact]
        public void CheckpointsSplitTheWinsIntoRoomsAndNeverComeLast()
        {
            var randomizer = BonusLevelRandomizerFactory.GetSlotsClubRandomizer(5, 50, 25, 3, 8, 500);
            var wins = randomizer.GetWinnings(500, 8, false, 0.3);

            for (var run = 0; run < 50; run++)
            {
                var rooms = randomizer.AddCheckpoints(8 / 3, wins, 3, 1, 3);

                // The wins keep their order; two markers cut them into three rooms of at most four wins,
                // so a room of five vases always leaves a vase for its key or its loss.
                Assert.Equal(wins, rooms.Where(w => w != -1).ToList());
                Assert.Equal(2, rooms.Count(w => w == -1));
                Assert.NotEqual(-1, rooms.Last());
                Assert.All(string.Join(",", rooms).Split("-1"), room => Assert.True(room.Split(',', StringSplitOptions.RemoveEmptyEntries).Length <= 4));
            }
        }

        [Fact]
        public void EachCheckpointPageIsWonByItsTripleAndTheLastIsLost()
        {
            var randomizer = BonusLevelRandomizerFactory.GetSlotsClubRandomizer(5, 50, 25, 3, 8, 300);
            var wins = new List<int> { 120, 100, 80 };

            var pages = randomizer.GetPagedCkeckpoints(wins, 3, new[] { 0, 1, 2, 3, 4 }, -2, 6, 3);

            Assert.Equal(wins.Count + 1, pages.Count);
            for (var p = 0; p < pages.Count; p++)
            {
                var objects = Enumerable.Range(0, 6).Select(i => pages[p][i]).ToList();
                var triples = objects.GroupBy(o => o.Type).Where(g => g.Count() >= 3).ToList();

                // One kind, and only one, comes three times on a page: the page's win, or the loss on the
                // last page; the decoys never make a triple.
                Assert.Single(triples);
                if (p < wins.Count)
                {
                    Assert.Equal(wins[p], triples[0].First().Win);
                    Assert.All(triples[0], o => Assert.False(o.IsFake));
                }
                else
                {
                    Assert.Equal(-2, triples[0].Key);
                }
            }
        }

        [Fact]
        public void TheWinDistributionPaysTheWholeWinWithinItsGroups()
        {
            var randomizer = BonusLevelRandomizerFactory.GetSlotsClubRandomizer(5, 50, 25, 3, 8, 600);
            var groups = new DistributionGroups(new List<DistributionGroup>
            {
                new DistributionGroup(from: 1, to: 10, share: 0.05, fixedCount: 3),
                new DistributionGroup(from: 11, to: 50, share: 0.15, fixedCount: 4),
                new DistributionGroup(from: 51, to: 100, share: 0.3, fixedCount: -1),
                new DistributionGroup(from: 101, to: 200, share: 0.15, fixedCount: -1),
                new DistributionGroup(from: 201, to: 500, share: 0.1, fixedCount: -1)
            });

            var distribution = randomizer.GetWinDistribution(groups);

            // Every result is in its group's range, the fixed groups hold no more than their counts, and
            // drawing the results one by one pays the whole win.
            for (var g = 0; g < groups.Groups.Count; g++)
            {
                var count = distribution.GetResultsCountInGroup(g);
                if (groups.Groups[g].FixedCount >= 0)
                {
                    Assert.True(count <= groups.Groups[g].FixedCount);
                }
                for (var r = 0; r < count; r++)
                {
                    Assert.InRange(distribution[g, r], groups.Groups[g].From, groups.Groups[g].To);
                }
            }
            var paid = new List<int>();
            while (distribution.IsAnyResultContained())
            {
                paid.Add(distribution.GetNextRandomResult());
            }
            Assert.Equal(600, paid.Sum());
        }

        #endregion

        #region One run per level

        [Fact]
        public void Amazon()
        {
            // Machine 4 opens at level 2: the player levels up on machine 1 first and plays the new machine.
            PlayLevel(4, "AmazonBonusLevel", () =>
                new[] { "Red", "Blue", "Green", "Yellow" }.Select(c => GameObject.Find("AmazonBonusLevel/Doors/Door" + c)).FirstOrDefault(d => d != null), 2.5f);
        }

        [Fact]
        public void Arabian()
        {
            PlayLevel(3, "ArabianBonusLevel", () =>
                UnityEngine.Object.FindObjectsOfType<VazeManager>().FirstOrDefault(v => v.Clickable && v.gameObject.activeInHierarchy)?.gameObject, 1.5f);
        }

        [Fact]
        public void Atlantis()
        {
            PlayLevel(5, "AtlantisBonusLevel", () =>
                UnityEngine.Object.FindObjectsOfType<DelegateCommand>()
                    .Where(c => c.IsEnabled && c.gameObject.activeInHierarchy && c.transform.parent != null && c.transform.parent.name.StartsWith("Column", StringComparison.Ordinal))
                    .Select(c => c.gameObject).FirstOrDefault(), 0.3f);
        }

        [Fact]
        public void Brains()
        {
            PlayLevel(6, "BrainsBonusLevel", () =>
                GameObject.Find("BrainsBonusLevel/AmmoDialog") != null
                    ? GameObject.Find("BrainsBonusLevel/AmmoDialog/AmmoBox2")
                    : UnityEngine.Object.FindObjectsOfType<ZombieManager>().FirstOrDefault(z => z.IsClickable && z.gameObject.activeInHierarchy)?.gameObject, 0.8f,
                "Out of Ammo!");
        }

        [Fact]
        public void Christmas()
        {
            PlayLevel(7, "ChristmasBonusLevel", () =>
                UnityEngine.Object.FindObjectsOfType<GiftBoxManager>().FirstOrDefault(b => b.Clickable)?.gameObject, 1f);
        }

        [Fact]
        public void DiamondRush()
        {
            // Hits 0.7 s apart, inside each hit's 0.8 s wait for its score: the score panel adds every diamond once,
            // the whole bonus in bets.
            PlayLevel(18, "DiamondRushBonusLevel", () =>
                UnityEngine.Object.FindObjectsOfType<WallStoneView>().FirstOrDefault(s => !s.IsBroken)?.gameObject, 0.7f,
                atEnd: game =>
                {
                    var gameManager = IocManager.Default.Resolve<IGameManager>();
                    var score = GameObject.Find("DiamondRushBonusLevel/ScorePanel/Score").GetComponent<BitMapLabel>();
                    var bets = (gameManager.TotalBonusLevelWin / gameManager.LastBet).ToString(CultureInfo.InvariantCulture);
                    game.WaitUntil(() => score.text == bets, 5, "the score at " + bets);
                });
        }

        [Fact]
        public void Dreamland()
        {
            var next = 0;
            PlayLevel(8, "DreamlandBonusLevel", () =>
                GameObject.Find("DreamlandBonusLevel/CloudManager/Cloud" + (next++ % 6 + 1)), 0.5f);
        }

        [Fact]
        public void Farm()
        {
            PlayLevel(9, "FarmBonusLevel", () =>
                UnityEngine.Object.FindObjectsOfType<ChickenManager>().FirstOrDefault(c => c.Clickable)?.gameObject, 1f);
        }

        [Fact]
        public void Medieval()
        {
            PlayLevel(1, "MedievalBonusLevel", () =>
                GameObject.Find("MedievalBonusLevel/CartsDialog") != null
                    ? GameObject.Find("MedievalBonusLevel/CartsDialog/Cart2")
                    : UnityEngine.Object.FindObjectsOfType<Tower>().FirstOrDefault(t => t.TowerState != TowerState.Destroyed)?.gameObject, 1f,
                "Out of Rocks");
        }

        [Fact]
        public void Pirates()
        {
            PlayLevel(2, "PiratesBonusLevel", () =>
                UnityEngine.Object.FindObjectsOfType<ChestManager>().FirstOrDefault(c => c.Clickable)?.gameObject, 1f);
        }

        #endregion

        #region The path of a bonus level

        /// <summary>
        /// Plays the machine's bonus level from the player's start: clicks what <paramref name="next"/> gives,
        /// <paramref name="pause"/> seconds apart, until the end dialog opens. Checks the end message, the balance
        /// grown by the bonus total, and the way back into the slot.
        /// </summary>
        internal static void PlayLevel(int machineId, string bonusScene, Func<GameObject> next, float pause,
            string endMessage = "Bonus Round Over", Action<GameSession> atEnd = null)
        {
            using (var game = new GameSession(o => { o.StartBalance = 100000; o.AdminUsers = true; }))
            {
                var lobbyData = WaitForLobby(game);
                var slotScene = IocManager.Default.Resolve<IUserData>().BasicUserData.UserCurrentLevel < lobbyData.GetMachineById(machineId).UnlockedLevel
                    ? LevelUpIntoNewMachine(game, machineId)
                    : EnterMachine(game, machineId);
                var userData = IocManager.Default.Resolve<IUserData>();
                var gameManager = IocManager.Default.Resolve<IGameManager>();
                var uid = userData.UserId;

                // The client's cheat forces the next spin to a bonus level; its start dialog leads into it.
                var serverBefore = game.Server.BalanceOf(uid);
                gameManager.CurrentCheatNumber = BonusCheat;
                game.Run("click " + slotScene + "/BottomBar/SpinButton");
                // Not dismissible: the back key leaves it, only Play leads into the level.
                var startDialog = WaitForActive(game, "BonusLevelStartDialog(Clone)", 30);
                game.Run("key Escape");
                game.Run("wait 1");
                Assert.True(startDialog.activeInHierarchy);
                game.Run("click " + SceneView.PathOf(startDialog) + "/PlayBonusButton");
                // The transition initializes the level after loading it; the end label is hidden then.
                var endLabel = game.WaitFor(bonusScene + "/GameOverFontRenderer/Label GameOver", 30).GetComponent<BitMapLabel>();
                game.WaitUntil(() => !endLabel.enabled, 10, "the level initialized");
                Assert.Equal(bonusScene, IocManager.Default.Resolve<IConfigurationManager>().ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(machineId).BonusSceneName);

                var total = gameManager.TotalBonusLevelWin;
                var moneyBefore = userData.BasicUserData.UserMoney;
                Assert.True(total > 0);

                GameObject endDialog = null;
                game.WaitUntil(() =>
                {
                    endDialog = Active("BonusLevelEndDialog(Clone)");
                    if (endDialog == null)
                    {
                        var target = next();
                        if (target != null)
                        {
                            game.Player.Run("click " + SceneView.PathOf(target), 0);
                        }
                        game.Player.Wait(pause);
                    }
                    return endDialog != null;
                }, 180, "the end of " + bonusScene);

                // The level's end message was shown, and the whole bonus credited.
                Assert.True(endLabel.enabled);
                Assert.Equal(endMessage, endLabel.text);
                atEnd?.Invoke(game);
                game.Player.Wait(2.5f);
                Assert.Equal(moneyBefore + total, userData.BasicUserData.UserMoney);
                Assert.Equal("$" + total.ToString("N0", System.Globalization.CultureInfo.InvariantCulture),
                    endDialog.transform.Find("TotalWon").GetComponent<BitMapLabel>().text);

                // Continue leads back into the machine, where the balance is the server's, bonus included.
                game.Run("click " + SceneView.PathOf(endDialog) + "/ContinueButton");
                game.WaitFor(slotScene + "/BottomBar/SpinButton", 30);
                game.WaitUntil(() => GameObject.Find(bonusScene) == null, 10, "the bonus scene gone");
                Assert.Equal(game.Server.BalanceOf(uid), userData.BasicUserData.UserMoney);
                Assert.Equal(serverBefore - gameManager.LastBet * gameManager.LastLines + total, game.Server.BalanceOf(uid));
            }
        }

        private static ILobbyData WaitForLobby(GameSession game)
        {
            game.WaitFor("Lobby/ScrollView/Content/LobbyPage(Clone)/Slot1", 120);
            return IocManager.Default.Resolve<ILobbyData>();
        }

        /// <summary>
        /// A spin on the first machine with the client's level-up cheat; the level-up dialog collected, the new
        /// machine's dialog plays it. Waits for its slot scene.
        /// </summary>
        private static string LevelUpIntoNewMachine(GameSession game, int machineId)
        {
            var slotScene = EnterMachine(game, 1);
            IocManager.Default.Resolve<IGameManager>().CurrentCheatNumber = LevelUpCheat;
            game.Run("click " + slotScene + "/BottomBar/SpinButton");
            var levelUpDialog = WaitForActive(game, "LevelUpDialog(Clone)", 30);
            game.Player.Wait(1);
            game.Run("click " + SceneView.PathOf(levelUpDialog) + "/CollectButton");
            var newMachineDialog = WaitForActive(game, "SlotUnlocked(Clone)", 30);
            game.Player.Wait(1);
            game.Run("click " + SceneView.PathOf(newMachineDialog) + "/PlayButton");

            var newSlotScene = SlotSceneOf(machineId);
            game.WaitUntil(() => IocManager.Default.Resolve<IGameManager>().CurrentMachineId == machineId && GameObject.Find(newSlotScene + "/BottomBar/SpinButton") != null, 60, "machine " + machineId);
            game.Player.Wait(1);

            // There the level's prizes go on: the bar shows the server's balance.
            game.WaitUntil(() => IocManager.Default.Resolve<IGameManager>().PlayLevelUpAnimationPayload == null, 20, "the prizes given");
            game.Player.Wait(2);
            var balance = game.Server.BalanceOf(IocManager.Default.Resolve<IUserData>().UserId);
            Assert.Equal("$" + balance.ToString("N0", CultureInfo.InvariantCulture), GameObject.Find("ToolsScene/TopBar/TopBarContainer/MoneyBar/MoneyText").GetComponent<BitMapLabel>().text);
            return newSlotScene;
        }

        private static string SlotSceneOf(int machineId)
        {
            return IocManager.Default.Resolve<IConfigurationManager>().ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(machineId).SlotSceneName;
        }

        /// <summary>
        /// Turns the lobby to the machine's page, clicks its button there and waits for its slot scene.
        /// </summary>
        private static string EnterMachine(GameSession game, int machineId)
        {
            var order = WaitForLobby(game).GetMachineById(machineId).Order;
            game.TurnLobbyTo((order - 1) / 6);
            game.Run("click Lobby/ScrollView/Content/LobbyPage(Clone)/Slot" + ((order - 1) % 6 + 1));

            var slotScene = SlotSceneOf(machineId);
            game.WaitFor(slotScene + "/BottomBar/SpinButton", 60);
            game.Player.Wait(1);
            return slotScene;
        }

        private static GameObject WaitForActive(GameSession game, string name, float seconds)
        {
            GameObject found = null;
            game.WaitUntil(() => (found = Active(name)) != null, seconds, name);
            return found;
        }

        private static GameObject Active(string name)
        {
            return PlayerLoop.AllObjects.FirstOrDefault(g => g != null && g.name == name && g.activeInHierarchy);
        }

        #endregion
    }
}
