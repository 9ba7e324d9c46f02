using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Assets.Dialogs.Gifts.Scripts;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using GameServer;
using UnityEngine;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The coin, gift, offer and admin dialogs, each job from the player's start against the server stand-in.
    /// </summary>
    [Collection("Player")]
    public class CoinDialogTests
    {
        private const string FirstLobbyButton = "Lobby/ScrollView/Content/LobbyPage(Clone)/Slot1";
        private const string MoneyText = "ToolsScene/TopBar/TopBarContainer/MoneyBar/MoneyText";
        private const string Dialogs = "Managers/DialogManager/";
        private const string BoxesLoader = "Managers/LoaderManager/BoxesLoader";
        private const string AdminButton = "Managers/AdminPanel/AdminButton";

        [Fact]
        public void AnAdminDepositComesWithTheLoginAndCollectingItCreditsTheBalance()
        {
            using (var game = new GameSession(o => o.StartBalance = 5000))
            {
                // Staff grant a deposit to a player, whose next start brings it.
                string uid = ReturningPlayer(game);
                game.Server.AddAdminDeposit(uid, 2500, "For your patience");
                game.RestartPlayer();

                string dialog = Dialogs + "AdminDepositDialog(Clone)";
                game.WaitFor(dialog + "/CollectNowButton");
                Assert.Equal("$2,500", Label(dialog + "/ClubCoinsAmount"));
                Assert.Equal("For your patience", Label(dialog + "/Message"));

                game.Run("click " + dialog + "/CollectNowButton");
                game.WaitUntil(() => game.Server.BalanceOf(uid) == 7500, 10, "the deposit collected");
                game.WaitUntil(() => Label(MoneyText) == "$7,500", 10, "the balance on the bar");
                Assert.Null(GameObject.Find(dialog));
            }
        }

        [Fact]
        public void AdminMessagesComeWithTheLoginOneAfterAnotherAndOkClosesEach()
        {
            using (var game = new GameSession())
            {
                string uid = ReturningPlayer(game);
                game.Server.AddAdminMessage(uid, "Maintenance", "Tonight", "The club closes at midnight for an hour.");
                game.Server.AddAdminMessage(uid, "Tournament", "Sunday", "Spin for the weekly prize.");
                game.RestartPlayer();

                string dialog = Dialogs + "AdminMessageDialog(Clone)";
                game.WaitFor(dialog + "/OkButton");
                Assert.Equal("Maintenance", Label(dialog + "/Title"));
                Assert.Equal("Tonight", Label(dialog + "/SubTitle"));
                Assert.Equal("The club closes at midnight for an hour.", Label(dialog + "/Message"));

                // The second message waits behind the first.
                game.Run("click " + dialog + "/OkButton");
                game.WaitUntil(() => GameObject.Find(dialog + "/Title") != null && Label(dialog + "/Title") == "Tournament", 5, "the second message");
                Assert.Equal("Spin for the weekly prize.", Label(dialog + "/Message"));

                game.Run("click " + dialog + "/OkButton");
                game.WaitUntil(() => GameObject.Find(dialog) == null, 5, "the messages closed");
            }
        }

        [Fact]
        public void APurchaseBonusIsClaimedAndCreditedAndTheLoaderGoes()
        {
            using (var game = new GameSession(o => o.StartBalance = 5000))
            {
                // A bonus the server holds for an earlier purchase comes with the next start.
                string uid = ReturningPlayer(game);
                lock (game.Server.State.Sync)
                {
                    game.Server.State.UsersByCid[uid].PurchaseBonuses["tx-bonus"] = 600;
                }
                game.RestartPlayer();

                string dialog = Dialogs + "SpecialClaimDialog(Clone)";
                game.WaitFor(dialog + "/ClaimButton");
                Assert.Equal("$600", Label(dialog + "/Coins"));

                game.Run("click " + dialog + "/ClaimButton");
                game.WaitUntil(() => game.Server.BalanceOf(uid) == 5600, 10, "the bonus claimed");
                game.WaitUntil(() => Label(MoneyText) == "$5,600", 10, "the balance on the bar");
                game.Run("wait 1");
                Assert.Null(GameObject.Find(BoxesLoader));
            }
        }

        [Fact]
        public void AGiftCouponFromALinkIsRedeemed()
        {
            const string link = "slotsclub://com.cyreno.slotsclub/GIFT_COUPON_DLG?data={\"couponId\":\"COINS1000\"}|";
            using (var game = new GameSession(o => o.StartBalance = 5000, "--link", link))
            {
                string uid = StartAsFacebookPlayer(game);

                string dialog = Dialogs + "GiftCoupon(Clone)";
                game.WaitFor(dialog + "/CollectButton");
                Assert.Equal("COINS1000", Label(dialog + "/CouponId"));
                Assert.Equal("$1,000 Free Coins", Label(dialog + "/GiftAmount"));
                Assert.Null(GameObject.Find(dialog + "/OkButton"));

                game.Run("click " + dialog + "/CollectButton");
                game.WaitUntil(() => game.Server.BalanceOf(uid) == 6000, 10, "the coupon collected");
                game.WaitUntil(() => Label(MoneyText) == "$6,000", 10, "the balance on the bar");
                Assert.Null(GameObject.Find(dialog));
            }
        }

        [Fact]
        public void TheMemberBonusShowsTheClubAndCollectsThePot()
        {
            using (var game = new GameSession(o => o.StartBalance = 5000))
            {
                // The club's play filled the pot of a Facebook player, who comes back through the
                // link to the member bonus.
                string uid = StartAsFacebookPlayer(game);
                lock (game.Server.State.Sync)
                {
                    game.Server.State.UsersByCid[uid].BonusPot = 8000;
                }
                game.RestartPlayer("--link", "slotsclub://com.cyreno.slotsclub/MEMBERS_BONUS_DLG");
                SignInWithFacebook();

                string dialog = Dialogs + "MemberBonusDialog(Clone)";
                string page = dialog + "/Pager/ScrollView/Content/FirstPage";
                game.WaitFor(dialog + "/CollectButton");
                Assert.Equal("You have 4 members", Label(dialog + "/TotalMembers"));
                Assert.Equal("8,000", Label(dialog + "/TotalBonusAmount"));
                Assert.Equal(Catalog.ClubFriendNames.OrderBy(n => n), Enumerable.Range(1, 4).Select(i => Label(page + "/Member" + i + "/FriendName")).OrderBy(n => n));
                Assert.NotNull(GameObject.Find(page + "/Member5/AddFriendButton"));

                // The reply shows the pot emptied and the dialog closes by itself; the loader is gone.
                game.Run("click " + dialog + "/CollectButton");
                game.WaitUntil(() => game.Server.BalanceOf(uid) == 13000, 10, "the pot collected");
                game.WaitUntil(() => Label(dialog + "/TotalBonusAmount") == "0", 5, "the pot emptied");
                game.WaitUntil(() => GameObject.Find(dialog) == null, 6, "the dialog closed");
                Assert.Null(GameObject.Find(BoxesLoader));
                Assert.Equal("$13,000", Label(MoneyText));
            }
        }

        [Fact]
        public void InvitesGoToTheCheckedFriendsUpToTheRequestLimit()
        {
            using (var game = new GameSession(o => { o.StartBalance = 5000; o.InvitableFriends = 60; }))
            {
                string uid = StartAsFacebookPlayer(game);

                // Of 60 friends to invite, the limit of one request (50) is offered, all checked.
                game.Run("click ToolsScene/SidePanel/InviteFriendsManager/InviteButton");
                string dialog = Dialogs + "InviteDialog(Clone)";
                string row = dialog + "/Friends/ScrollView/Content/FriendRow(Clone)0";
                game.WaitFor(row + "/Panel2/PanelButton");
                Assert.Equal("50 friends selected", Label(dialog + "/SelectedFriends"));
                Assert.Equal("You've invited 0 out of 50 friends", Label(dialog + "/InvitedOutOf"));

                // Dragged down past a row, the list moves its first row to the end; dragged back, the row
                // shows the first friends again.
                game.Run("drag " + dialog + "/Friends/ScrollView 0 150");
                Assert.Equal("Friend 7", Label(row + "/Panel1/PanelButton/FriendName"));
                game.Run("drag " + dialog + "/Friends/ScrollView 0 -150");
                Assert.Equal("Friend 1", Label(row + "/Panel1/PanelButton/FriendName"));
                Assert.Equal("Friend 2", Label(row + "/Panel2/PanelButton/FriendName"));

                // Unchecking a row's left and right friends frees two places; checking them again reaches
                // the limit, which locks the friends: another tap changes nothing.
                string[] picked = new[] { "/Panel1", "/Panel2" }.Select(p => GameObject.Find(row + p).GetComponent<FriendPanel>().FriendData.Id).ToArray();
                game.Run("click " + row + "/Panel1/PanelButton");
                game.Run("click " + row + "/Panel2/PanelButton");
                Assert.Equal("48 friends selected", Label(dialog + "/SelectedFriends"));
                game.Run("click " + row + "/Panel1/PanelButton");
                game.Run("click " + row + "/Panel2/PanelButton");
                Assert.Equal("50 friends selected", Label(dialog + "/SelectedFriends"));
                game.Run("click " + dialog + "/Friends/ScrollView/Content/FriendRow(Clone)1/Panel2/PanelButton");
                Assert.Equal("50 friends selected", Label(dialog + "/SelectedFriends"));

                game.Run("click " + dialog + "/GetCoinsButton");
                game.WaitUntil(() => game.Server.BalanceOf(uid) == 5000 + 50 * Catalog.CoinsPerInvitedFriend, 10, "the invite bonus");
                lock (game.Server.State.Sync)
                {
                    Assert.Equal(50, game.Server.State.UsersByCid[uid].InvitedTokens.Count);
                }
                Assert.Subset(new HashSet<string>(FB.AppRequests.Last().To), new HashSet<string>(picked));
                game.WaitUntil(() => Label(MoneyText) == Money(5000 + 50 * Catalog.CoinsPerInvitedFriend), 10, "the balance on the bar");
            }
        }

        [Fact]
        public void AnOddLastFriendScrolledIntoARowShowsAlone()
        {
            using (var game = new GameSession(o => o.InvitableFriends = 7))
            {
                StartAsFacebookPlayer(game);

                // Seven friends make four rows; dragged down, the first row takes the last friend alone.
                game.Run("click ToolsScene/SidePanel/InviteFriendsManager/InviteButton");
                string dialog = Dialogs + "InviteDialog(Clone)";
                string row = dialog + "/Friends/ScrollView/Content/FriendRow(Clone)0";
                game.WaitFor(row + "/Panel2/PanelButton");
                game.Run("drag " + dialog + "/Friends/ScrollView 0 150");
                Assert.Equal("Friend 7", Label(row + "/Panel1/PanelButton/FriendName"));
                Assert.Null(GameObject.Find(row + "/Panel2"));
            }
        }

        [Fact]
        public void WithNoFriendsLeftToInviteTheInviteButtonShowsTheGenericMessage()
        {
            using (var game = new GameSession(o => { o.StartBalance = 5000; o.InvitableFriends = 0; }))
            {
                StartAsFacebookPlayer(game);

                game.Run("click ToolsScene/SidePanel/InviteFriendsManager/InviteButton");
                string dialog = Dialogs + "GeneralMessageDialogue(Clone)";
                game.WaitFor(dialog + "/OkButton");
                Assert.Equal("Congratulations!", Label(dialog + "/Title"));
                Assert.Null(GameObject.Find(Dialogs + "InviteDialog(Clone)"));

                game.Run("click " + dialog + "/OkButton");
                game.WaitUntil(() => GameObject.Find(dialog) == null, 5, "the message closed");
            }
        }

        [Fact]
        public void CoinGiftsGoToTheCheckedFriends()
        {
            using (var game = new GameSession())
            {
                string uid = StartAsFacebookPlayer(game);
                int requests = FB.AppRequests.Count;

                // The gift box opens the friends to gift, all checked; the second one is uncheckedFriend.
                game.Run("click ToolsScene/SidePanel/MessagesAndGiftsManager/GiftBox");
                string tab = Dialogs + "Gifts&Inbox(Clone)/GiftsTab";
                string row = tab + "/Friends/ScrollView/Content/FriendRow(Clone)0";
                game.WaitFor(row + "/Panel2/PanelButton");
                game.Run("drag " + tab + "/Friends/ScrollView 0 150");
                Assert.True(GameObject.Find(tab + "/Friends/ScrollView/Content").transform.localPosition.y > 100, "the list follows a drag");
                string uncheckedFriend = Label(row + "/Panel2/PanelButton/FriendName");
                game.Run("click " + row + "/Panel2/PanelButton");
                game.Run("click " + tab + "/SendButton");

                // One request to the three others, reported to the server once it went out.
                game.WaitUntil(() => FB.AppRequests.Count > requests, 5, "the app request");
                string[] expected = Catalog.ClubFriendIds.Where((id, i) => Catalog.ClubFriendNames[i] != uncheckedFriend).ToArray();
                Assert.Equal(expected.OrderBy(id => id), FB.AppRequests.Last().To.OrderBy(id => id));
                game.WaitUntil(() => SentGifts(game, uid) == 3, 10, "the sent gifts reported");
                game.WaitUntil(() => GameObject.Find(Dialogs + "Gifts&Inbox(Clone)") == null, 5, "the dialog closed");

                // One friend is left to gift, alone in a row: Deselect all and Select max take him.
                game.Run("click ToolsScene/SidePanel/MessagesAndGiftsManager/GiftBox");
                game.WaitFor(row + "/Panel1/PanelButton");
                Assert.Equal(uncheckedFriend, Label(row + "/Panel1/PanelButton/FriendName"));
                Assert.Null(GameObject.Find(row + "/Panel2"));
                game.Run("click " + tab + "/DeselectAllButton");
                game.WaitFor(tab + "/SelectMaxButton");
                game.Run("click " + tab + "/SelectMaxButton");
                game.WaitFor(tab + "/DeselectAllButton");
                game.Run("click " + tab + "/SendButton");
                game.WaitUntil(() => SentGifts(game, uid) == 4, 10, "the last gift reported");
                Assert.Equal(new[] { Catalog.ClubFriendIds[Array.IndexOf(Catalog.ClubFriendNames, uncheckedFriend)] }, FB.AppRequests.Last().To);
                game.WaitUntil(() => GameObject.Find(Dialogs + "Gifts&Inbox(Clone)") == null, 5, "the dialog closed again");
            }
        }

        [Fact]
        public void ReceivedCoinGiftsAreCollectedFromTheInbox()
        {
            using (var game = new GameSession(o => o.StartBalance = 5000))
            {
                string uid = StartAsFacebookPlayer(game);

                // Two friends send coins; the side panel fetches them and the envelope opens them.
                game.Server.AddGift(uid, Catalog.ClubFriendIds[0], Catalog.ClubFriendNames[0], 1);
                game.Server.AddGift(uid, Catalog.ClubFriendIds[1], Catalog.ClubFriendNames[1], 1);
                game.WaitUntil(() => Label("ToolsScene/SidePanel/MessagesAndGiftsManager/Envelope/Count") == "2", 40, "the next fetch");
                game.Run("click ToolsScene/SidePanel/MessagesAndGiftsManager/Envelope");

                string panel = Dialogs + "Gifts&Inbox(Clone)/MessagesTab/Panel1";
                game.WaitFor(panel + "/AcceptButton");
                Assert.Equal(Catalog.ClubFriendNames[0] + " and 1 others have sent you coins", Label(panel + "/Message"));

                game.Run("click " + panel + "/AcceptButton");
                game.WaitUntil(() => game.Server.BalanceOf(uid) == 5000 + 2 * Catalog.GiftCoins, 10, "the gifts collected");
                game.WaitUntil(() => Label(panel + "/Message") == "You have collected 2,000 coins successfully", 5, "the collected text");
                Assert.NotNull(GameObject.Find(panel + "/GiftBackButton"));
                Assert.Null(GameObject.Find(BoxesLoader));
                game.WaitUntil(() => Label(MoneyText) == "$7,000", 10, "the balance on the bar");
                game.Run("click " + Dialogs + "Gifts&Inbox(Clone)/CloseButton");
                game.WaitUntil(() => GameObject.Find(Dialogs + "Gifts&Inbox(Clone)") == null, 5, "the inbox closed");
            }
        }

        [Fact]
        public void TheAdminPanelIsHiddenFromPlayersWhoAreNotAdmins()
        {
            using (var game = new GameSession())
            {
                game.WaitFor(FirstLobbyButton);
                Assert.Null(GameObject.Find(AdminButton));
            }
        }

        [Fact]
        public void AnAdminsCheatReachesTheServerAndForcesTheNextSpin()
        {
            using (var game = new GameSession(o => o.AdminUsers = true))
            using (var spins = new Heard<SpinResultObj>())
            {
                game.WaitFor(FirstLobbyButton);

                // The cheat closes the panel, which gives the input back to the game.
                game.Run("click " + AdminButton);
                game.Run("click Cheats");
                game.Run("click Cheat 1");
                game.Run("wait 1");
                Assert.Null(GameObject.Find("Managers/AdminPanel/Panel"));

                // A second tap while the panel slides out leaves it closed, and the game still takes input.
                game.Run("click " + AdminButton);
                game.Run("click Cheat 1");
                game.Run("click Cheat 1");
                game.Run("wait 1");
                Assert.Null(GameObject.Find("Managers/AdminPanel/Panel"));
                Assert.NotNull(GameObject.Find("Managers/InputDispatcher"));

                game.TurnLobbyTo(0);
                game.Run("click " + FirstLobbyButton);
                game.WaitFor("MedievalCrown/BottomBar/SpinButton");
                game.Run("wait 2");
                game.Run("click MedievalCrown/BottomBar/SpinButton");
                game.WaitUntil(() => spins.Items.Count == 1, 10, "the spin");
                Assert.Equal(SlotEngine.CheatLayout("1"), spins.Items[0].ListSymbols);
            }
        }

        [Fact]
        public void TheAdminPanelOpensTheOfferAndPurchaseDialogs()
        {
            using (var game = new GameSession(o => o.AdminUsers = true))
            using (var requests = new Heard<PurchaseRequestPayload>())
            {
                game.WaitFor(FirstLobbyButton);
                game.Run("click " + AdminButton);
                game.Run("click Dialogs");

                // The special offer: its package goes to the store.
                game.Run("click SpecialOfferDialogButton");
                string offer = Dialogs + "SpecialOfferDialogue(Clone)";
                game.WaitFor(offer + "/PurchaseButton");
                Assert.Equal("80,000 Coins", Label(offer + "/Coins"));
                Assert.Equal("For Only $2.99", Label(offer + "/NewPrice"));
                Assert.Equal("$5.99", Label(offer + "/OldPrice"));
                game.Run("click " + offer + "/PurchaseButton");
                Assert.Equal("special_1", requests.Items.Single().ProductId);
                game.Run("wait 2");

                // A purchase confirmation: Collect asks the server for the purchase; the answer
                // takes the loader away.
                game.Run("click PurchaseConfirmationDialogButton");
                string confirmation = Dialogs + "PurchaseConfirmationDialog(Clone)";
                game.WaitFor(confirmation + "/CollectNowButton");
                game.Run("click " + confirmation + "/CollectNowButton");
                game.WaitUntil(() => game.Server.ReceivedCommands.Contains("CollectPurchase"), 5, "the collect request");
                game.Run("wait 2");
                Assert.Null(GameObject.Find(confirmation));
                Assert.Null(GameObject.Find(BoxesLoader));

                // A purchase notification: closing it syncs the balance and asks for the piggy bank.
                game.Run("click PurchaseNotifyDialogButton");
                string notification = Dialogs + "PurchaseNotifyDialog(Clone)";
                game.WaitFor(notification + "/CollectNowButton");
                Assert.Equal("$5,000", Label(notification + "/ClubCoinsAmount"));
                int piggyBankRequests = game.Server.ReceivedCommands.Count(c => c == "GetPiggyBank");
                game.Run("click " + notification + "/CollectNowButton");
                game.WaitUntil(() => game.Server.ReceivedCommands.Count(c => c == "GetPiggyBank") > piggyBankRequests, 5, "the piggy bank request");

                // The free coins dialog's Buy Coins opens the packages.
                game.Run("click GetCoinsDialogButton");
                string coins = Dialogs + "ExtraCoins(Clone)";
                game.WaitFor(coins + "/BuyCoinsButton");
                game.Run("click " + coins + "/BuyCoinsButton");
                game.WaitFor(Dialogs + "PurchaseDialog(Clone)/PurchaseButton1");
                game.Run("click " + Dialogs + "PurchaseDialog(Clone)/CloseButton");
                game.WaitUntil(() => GameObject.Find(Dialogs + "PurchaseDialog(Clone)") == null, 5, "the packages closed");
            }
        }

        [Fact]
        public void AnAdminsShareGiftsDialogSendsToTheCheckedFriends()
        {
            using (var game = new GameSession(o => o.AdminUsers = true))
            {
                StartAsFacebookPlayer(game);
                int requests = FB.AppRequests.Count;

                game.Run("click " + AdminButton);
                game.Run("click Dialogs");
                game.Run("click ShareCoinsGiftsDialogButton");
                string dialog = Dialogs + "ShareGifts(Clone)";
                game.WaitFor(dialog + "/SendButton");
                Assert.Equal("Share Gift Coins!", Label(dialog + "/Title"));

                // The friends shown (up to six, here three of the four club friends), all checked;
                // the second one is unchecked.
                string[] shown = Enumerable.Range(1, 6).Select(i => dialog + "/Friend" + i + "/PanelButton/FriendName")
                    .Where(path => GameObject.Find(path) != null).Select(Label).ToArray();
                Assert.Equal(3, shown.Length);
                game.Run("click " + dialog + "/Friend2/PanelButton");

                // Signed out of Facebook the request fails: nothing throws and the dialog stays open to send again.
                var exceptions = new List<string>();
                LogCallback record = (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text); };
                Application.logMessageReceived += record;
                FB.Logout();
                game.Run("click " + dialog + "/SendButton");
                game.Run("wait 1");
                Application.logMessageReceived -= record;
                Assert.Empty(exceptions);
                Assert.NotNull(GameObject.Find(dialog));
                FB.Login(string.Empty, null);

                game.Run("click " + dialog + "/SendButton");
                game.WaitUntil(() => FB.AppRequests.Count > requests, 5, "the app request");
                string[] expected = shown.Where(name => name != shown[1]).Select(name => Catalog.ClubFriendIds[Array.IndexOf(Catalog.ClubFriendNames, name)]).ToArray();
                Assert.Equal(expected.OrderBy(id => id), FB.AppRequests.Last().To.OrderBy(id => id));
                game.WaitUntil(() => GameObject.Find(dialog) == null, 5, "the dialog closed");
            }
        }

        /// <summary>
        /// A guest who played once: the server's user of that first start, which has reached the lobby.
        /// </summary>
        private static string ReturningPlayer(GameSession game)
        {
            game.WaitFor(FirstLobbyButton);
            return IocManager.Default.Resolve<IUserData>().UserId;
        }

        /// <summary>
        /// Starts as a player whose last account was Facebook, so the start signs in with it; the server's user, once in
        /// the lobby.
        /// </summary>
        private static string StartAsFacebookPlayer(GameSession game)
        {
            SignInWithFacebook();
            game.WaitFor(FirstLobbyButton);
            return IocManager.Default.Resolve<IUserData>().UserId;
        }

        private static void SignInWithFacebook()
        {
            IocManager.Default.Resolve<ILocalDataSettings>().AccountType = AccountType.Facebook;
        }

        private static int SentGifts(GameSession game, string uid)
        {
            lock (game.Server.State.Sync)
            {
                int sent;
                game.Server.State.UsersByCid[uid].SentGiftCounts.TryGetValue(1, out sent);
                return sent;
            }
        }

        private static string Money(long amount)
        {
            return "$" + amount.ToString("#,0", CultureInfo.InvariantCulture);
        }


        private static string Label(string path)
        {
            return GameObject.Find(path).GetComponent<BitMapLabel>().text;
        }
    }
}
