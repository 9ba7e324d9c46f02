using System;
using System.Globalization;
using System.Linq;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Assets.BonusLevels.FiftiesBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.GameOfChampsBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.GrimmBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.HeavenAndHellBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.JewelOfTheNileBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.SherwoodCatsBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.St.PatricksBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.SwordsOfGloryBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.TheSlotfatherBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using UnityEngine;
using UnityPlayer;
using Xunit;
using ButtonTrigger = cyreno.SlotsClub.Assets.Common.Scripts.ButtonTrigger.ButtonTrigger;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The bonus levels of part 2, each played from the player's start: the machine, a spin forced to a bonus
    /// (the server stand-in's cheat 3), the start dialog, the level's clicks until its end, the end dialog and
    /// back in the slot, with the balance grown by the level's total and every bet unit of it shown.
    /// </summary>
    [Collection("Player")]
    public class BonusLevelTests2
    {
        /// <summary>
        /// The server stand-in's cheat value that lands three bonus scatters.
        /// </summary>
        private const string BonusCheat = "3";

        [Fact]
        public void Fifties()
        {
            PlayLevel(10, "FiftiesBonusLevel", () =>
                Pick<CakeManager>(c => c.Clickable), 1f);
        }

        [Fact]
        public void FrostyReels()
        {
            // A hole picked while the fisherman still fishes is ignored, so the holes are picked in turn.
            var next = 0;
            PlayLevel(11, "FrostyReelsBonusLevel", () =>
                GameObject.Find("FrostyReelsBonusLevel/Lakes/Lake" + (next++ % 6 + 1)), 0.7f);
        }

        [Fact]
        public void GameOfChamps()
        {
            PlayLevel(12, "GameOfChampsBonusLevel", () =>
                Pick<GameOfChampsElement>(e => e.IsClickable && e.GetComponent<DelegateCommand>() != null), 1f);
        }

        [Fact]
        public void Grimm()
        {
            PlayLevel(13, "GrimmBonusLevel", () =>
                Pick<FrogManager>(f => f.Clickable), 1f);
        }

        [Fact]
        public void HeavenAndHell()
        {
            PlayLevel(14, "HeavenAndHellBonusLevel", () =>
                Pick<DeamonControllerBehaviour>(d => d.IsInputEnabled), 0.5f);
        }

        [Fact]
        public void JewelOfTheNile()
        {
            PlayLevel(15, "JewelOfTheNileBonusLevel", () =>
                Pick<BeetleMananger>(b => b.IsClickable), 1f);
        }

        [Fact]
        public void Patricks()
        {
            // A clover takes clicks while its collider is on.
            PlayLevel(16, "PatricksBonusLevel", () =>
                Pick<PatrickItemManager>(i => i.GetComponent<Collider2D>().enabled), 0.5f);
        }

        [Fact]
        public void RockHero()
        {
            PlayLevel(17, "RockHeroBonusLevel", () =>
                GameObject.Find("RockHeroBonusLevel/GuitarDialog") != null
                    ? GameObject.Find("RockHeroBonusLevel/GuitarDialog/Guitar2")
                    : Pick<SelectedMusicalInstrumentMetadataProvider>(i => !i.Broken), 0.5f, "YOU ROCK!!!");
        }

        [Fact]
        public void ScrapyardJungle()
        {
            PlayLevel(19, "ScrapyardJungleBonusLevel", () =>
                Pick<ButtonTrigger>(m => m.enabled), 0.5f);
        }

        [Fact]
        public void SherwoodCats()
        {
            PlayLevel(20, "SherwoodCatsBonusLevel", () =>
                Pick<SherwoodItemManager>(i => i.IsClickable), 1f);
        }

        [Fact]
        public void SwordsOfGlory()
        {
            PlayLevel(21, "SwordsOfGloryBonusLevel", () =>
                Pick<SoldierManager>(s => s.Clickable), 0.5f);
        }

        [Fact]
        public void TheSlotfather()
        {
            PlayLevel(22, "TheSlotfatherBonusLevel", () =>
                Pick<SlotFatherElement>(e => e.IsClickable && e.GetComponent<DelegateCommand>() != null), 1f);
        }

        [Fact]
        public void Vikings()
        {
            PlayLevel(23, "VikingsBonusLevel", () =>
                GameObject.Find("VikingsBonusLevel/LeftTreasure") == null && GameObject.Find("VikingsBonusLevel/RightTreasure") == null
                    ? GameObject.Find("VikingsBonusLevel/LandsRight")
                    : Pick<DelegateCommand>(c => c.IsEnabled && c.transform.parent.name.EndsWith("Treasure", StringComparison.Ordinal)), 1f);
        }

        #region The path of a bonus level

        /// <summary>
        /// Plays the machine's bonus level from the player's start: clicks what <paramref name="next"/> gives,
        /// <paramref name="pause"/> seconds apart, until the end dialog opens. Checks the end message, the score
        /// shown, the balance grown by the bonus total, and the way back into the slot.
        /// </summary>
        private static void PlayLevel(int machineId, string bonusScene, Func<GameObject> next, float pause, string endMessage = "Bonus Round Over")
        {
            using (var game = new GameSession(o => o.StartBalance = 100000))
            {
                var slotScene = EnterMachine(game, machineId);
                var userData = IocManager.Default.Resolve<IUserData>();
                var gameManager = IocManager.Default.Resolve<IGameManager>();
                var uid = userData.UserId;

                // The spin carries the cheat value that makes the server stand-in land a bonus level; its start
                // dialog leads into the level.
                gameManager.CurrentCheatNumber = BonusCheat;
                game.Run("click " + slotScene + "/BottomBar/SpinButton");
                var startDialog = WaitForActive(game, "BonusLevelStartDialog(Clone)", 30);
                game.Run("click " + SceneView.PathOf(startDialog) + "/PlayBonusButton");
                game.WaitFor(bonusScene, 30);

                var total = gameManager.TotalBonusLevelWin;
                var units = total / gameManager.LastBet;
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

                // The level's end message was shown; every bet unit of the bonus was shown on the score panel, and
                // the whole bonus credited.
                var endLabel = GameObject.Find(bonusScene + "/GameOverFontRenderer/Label GameOver").GetComponent<BitMapLabel>();
                Assert.True(endLabel.enabled);
                Assert.Equal(endMessage, endLabel.text);
                game.Player.Wait(2.5f);
                Assert.Equal(units.ToString(CultureInfo.InvariantCulture), GameObject.Find(bonusScene + "/ScorePanel/Score").GetComponent<BitMapLabel>().text);
                Assert.Equal(moneyBefore + total, userData.BasicUserData.UserMoney);

                // Continue leads back into the machine, where the balance is the server's, bonus included.
                game.Run("click " + SceneView.PathOf(endDialog) + "/ContinueButton");
                game.WaitFor(slotScene + "/BottomBar/SpinButton", 30);
                game.WaitUntil(() => GameObject.Find(bonusScene) == null, 10, "the bonus scene gone");
                Assert.Equal(game.Server.BalanceOf(uid), userData.BasicUserData.UserMoney);
                Assert.Equal(100000 - gameManager.LastBet * gameManager.LastLines + total, game.Server.BalanceOf(uid));
            }
        }

        /// <summary>
        /// Clicks the machine's button in the lobby, on its page, and waits for its slot scene.
        /// </summary>
        private static string EnterMachine(GameSession game, int machineId)
        {
            game.WaitFor("Lobby/ScrollView/Content/LobbyPage(Clone)/Slot1", 120);
            var order = IocManager.Default.Resolve<ILobbyData>().GetMachineById(machineId).Order;
            var page = GameObject.Find("Lobby/ScrollView/Content").transform.GetChild((order - 1) / 6);
            var button = page.Find("Slot" + ((order - 1) % 6 + 1)).gameObject;
            Pointer.Press(button);
            Pointer.Release(button);

            var slotScene = IocManager.Default.Resolve<IConfigurationManager>().ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(machineId).SlotSceneName;
            game.WaitFor(slotScene + "/BottomBar/SpinButton", 60);
            game.Player.Wait(1);
            return slotScene;
        }

        /// <summary>
        /// The first active object of the bonus level (its scene root's name ends in BonusLevel) with a T that
        /// <paramref name="canTakeClick"/> accepts.
        /// </summary>
        private static GameObject Pick<T>(Func<T, bool> canTakeClick) where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>()
                .FirstOrDefault(c => c.gameObject.activeInHierarchy && c.transform.root.name.EndsWith("BonusLevel", StringComparison.Ordinal) && canTakeClick(c))?.gameObject;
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
