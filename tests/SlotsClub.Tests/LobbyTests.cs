using System.Globalization;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Scroller;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Interfaces;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using GameServer;
using UnityEngine;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The lobby, the top bar and the side panel, each job from the player's start against the server stand-in.
    /// </summary>
    [Collection("Player")]
    public class LobbyTests
    {
        private const string Page = "Lobby/ScrollView/Content/LobbyPage(Clone)";
        private const string FirstLobbyButton = Page + "/Slot1";
        private const string MoneyText = "ToolsScene/TopBar/TopBarContainer/MoneyBar/MoneyText";
        private const string LevelText = "ToolsScene/TopBar/TopBarContainer/ExperienceBar/Level";
        private const string XpText = "ToolsScene/TopBar/TopBarContainer/ExperienceBar/Text";
        private const string HourlyBonus = "ToolsScene/SidePanel/SpecialBonusManager/SpecialBonus";
        private const string EnvelopeCount = "ToolsScene/SidePanel/MessagesAndGiftsManager/Envelope/Count";

        [Fact]
        public void TheLobbyShowsTheServersMachinesInPagesAndTheArrowsTurnThem()
        {
            using (var game = new GameSession())
            {
                game.WaitFor(FirstLobbyButton);

                // Six machines a page, in the server's order: each button shows its machine's icon,
                // and places after the last machine keep the blank one.
                Transform content = GameObject.Find("Lobby/ScrollView/Content").transform;
                int machines = Catalog.MachineIds.Length;
                Assert.Equal((machines + 5) / 6, content.childCount);
                for (int order = 1; order <= content.childCount * 6; order++)
                {
                    Transform button = content.GetChild((order - 1) / 6).Find("Slot" + ((order - 1) % 6 + 1));
                    string expected = order <= machines ? Catalog.MachineNames[order - 1] : "default";
                    Assert.Equal(expected, button.GetComponent<SpriteRenderer>().sprite.name);
                }

                // A new player starts on the last page with a playable machine, here the last page
                // (the fourth); its right arrow is off. The left arrow turns back to the third page: the
                // content and the indicator's full dot follow, and the icon on the screen opens its machine.
                var scrollView = GameObject.Find("Lobby/ScrollView").GetComponent<ScrollView>();
                var right = GameObject.Find("Lobby/RightArrow").GetComponent<ButtonCommand>();
                Transform indicator = GameObject.Find("Lobby/Indicator").transform;
                Assert.Equal(3, scrollView.CurrentPage);
                Assert.False(right.IsEnabled);

                game.Run("click Lobby/RightArrow");
                game.Run("click Lobby/LeftArrow");
                game.WaitUntil(() => content.localPosition.x == -content.GetChild(2).localPosition.x, 5, "the content on page 3");
                game.Run("wait 0.5");
                Assert.Equal(2, scrollView.CurrentPage);
                Assert.True(right.IsEnabled);
                float fullDot = indicator.Find("LobbyIndicatorFull(Clone)").localPosition.x;
                Assert.Equal(indicator.GetChild(2).localPosition.x, fullDot);
                Assert.NotEqual(indicator.GetChild(3).localPosition.x, fullDot);

                int machineId = Catalog.MachineIds[12];
                game.Run("click " + FirstLobbyButton);
                game.WaitFor(IocManager.Default.Resolve<IConfigurationManager>().ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(machineId).SlotSceneName, 20);
                Assert.Equal(machineId, IocManager.Default.Resolve<IGameManager>().CurrentMachineId);
            }
        }

        [Fact]
        public void AMachineOpensFromTheLobbyAndTheBackButtonReturns()
        {
            using (var game = new GameSession())
            {
                game.TurnLobbyTo(0);

                game.Run("click " + FirstLobbyButton);
                game.WaitFor("MedievalCrown");
                game.WaitFor("ToolsScene/TopBar/TopBarContainer/BackButton");
                Assert.Null(GameObject.Find("Lobby"));

                game.Run("click ToolsScene/TopBar/TopBarContainer/BackButton");
                game.WaitFor(FirstLobbyButton);
                Assert.Null(GameObject.Find("MedievalCrown"));
            }
        }

        [Fact]
        public void TheTopBarShowsTheServersBalanceAndExperienceAndFollowsThem()
        {
            using (var game = new GameSession(o => o.StartBalance = 5000))
            {
                game.WaitFor(FirstLobbyButton);
                string uid = IocManager.Default.Resolve<IUserData>().UserId;

                Assert.Equal("$5,000", Label(MoneyText));
                Assert.Equal("1", Label(LevelText));
                Assert.Equal("0/2,000", Label(XpText));

                // A spin moves the balance and the experience on the server; the bar follows.
                game.TurnLobbyTo(0);
                game.Run("click " + FirstLobbyButton);
                game.WaitFor("MedievalCrown/BottomBar/SpinButton");
                game.Run("wait 2");
                game.Run("click MedievalCrown/BottomBar/SpinButton");
                game.WaitUntil(() => Xp(game, uid) > 0, 10, "the spin");
                long xp = Xp(game, uid);
                string xpText = Comma(xp - Catalog.LevelStartXp(1)) + "/" + Comma(Catalog.LevelStartXp(2) - Catalog.LevelStartXp(1));
                game.WaitUntil(() => Label(MoneyText) == Money(game.Server.BalanceOf(uid)) && Label(XpText) == xpText, 10, "the bar");
                Assert.NotEqual(5000, game.Server.BalanceOf(uid));
            }
        }

        [Fact]
        public void TheHourlyBonusIsCollectedWhenReady()
        {
            using (var game = new GameSession())
            {
                game.WaitFor(FirstLobbyButton);
                string uid = IocManager.Default.Resolve<IUserData>().UserId;
                long before = game.Server.BalanceOf(uid);

                game.Run("click " + HourlyBonus);
                game.WaitUntil(() => game.Server.BalanceOf(uid) > before, 5, "the collect");
                long after = game.Server.BalanceOf(uid);
                game.WaitUntil(() => Label(MoneyText) == Money(after), 10, "the balance on the bar");
                Assert.Equal(Comma(after - before), Label(HourlyBonus + "/Sum/Label"));

                // The timer starts again from the server's time to the next bonus.
                game.WaitUntil(() => Label(HourlyBonus + "/Time").StartsWith("00:59:"), 5, "the timer");
            }
        }

        [Fact]
        public void TheInboxCountsTheGiftsTheServerHoldsForAFacebookPlayer()
        {
            using (var game = new GameSession())
            {
                // The last account was Facebook, so the start signs in with it.
                IocManager.Default.Resolve<ILocalDataSettings>().AccountType = AccountType.Facebook;
                game.WaitFor(FirstLobbyButton);
                string uid = IocManager.Default.Resolve<IUserData>().UserId;
                Assert.Equal("0", Label(EnvelopeCount));

                // Two friends send gifts; the side panel's fetch (at once, then every 30 s) counts them.
                game.Server.AddGift(uid, "10001", "Friend One", 1);
                game.Server.AddGift(uid, "10002", "Friend Two", 2);
                game.WaitUntil(() => Label(EnvelopeCount) == "2", 40, "the next fetch");
            }
        }

        [Fact]
        public void TheFeaturedPlaceOpensItsMachine()
        {
            using (var game = new GameSession())
            {
                game.TurnLobbyTo(0);

                // The sixth place of a page is the featured one: its frame lights for a playable
                // machine, and a tap opens that machine (order 6 of the server's list).
                Assert.False(GameObject.Find(Page + "/SpecialSlotFrame").GetComponent<Animation>().isPlaying);
                int machineId = Catalog.MachineIds[5];
                string scene = IocManager.Default.Resolve<IConfigurationManager>().ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(machineId).SlotSceneName;
                game.Run("click " + Page + "/Slot6");
                game.WaitFor(scene, 20);
                Assert.Null(GameObject.Find("Lobby"));
                Assert.Equal(machineId, IocManager.Default.Resolve<IGameManager>().CurrentMachineId);
            }
        }

        [Fact]
        public void AMachineLinkOpensItsMachine()
        {
            using (var game = new GameSession(null, "--link", "slotsclub://com.cyreno.slotsclub/SLOT_MACHINE_SC?data={\"machineId\":3}|"))
            {
                // The link is read once a Facebook player's lobby is up: connect from the guest's lobby.
                game.WaitFor(FirstLobbyButton);
                game.Run("click FacebookButton");
                game.Run("click ConnectButton");
                game.WaitFor("GoldenDynasty", 60);
                Assert.Null(GameObject.Find("Lobby"));
                Assert.Equal(3, IocManager.Default.Resolve<IGameManager>().CurrentMachineId);
            }
        }

        private static long Xp(GameSession game, string uid)
        {
            lock (game.Server.State.Sync)
            {
                return game.Server.State.UsersByCid[uid].Xp;
            }
        }

        private static string Label(string path)
        {
            return GameObject.Find(path).GetComponent<BitMapLabel>().text;
        }

        private static string Money(long amount)
        {
            return "$" + Comma(amount);
        }

        private static string Comma(long amount)
        {
            return amount.ToString("#,0", CultureInfo.InvariantCulture);
        }
    }
}
