using System;
using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Responses;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Interfaces;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using Facebook;
using GameServer;
using UnityEngine;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// Facebook sign-in, sign-out, the friends list and gift spins sent and collected, each job from the player's start against the
    /// server stand-in and the Facebook SDK stand-in.
    /// Invites, coin gifts and collecting coin gifts are in <see cref="CoinDialogTests"/>.
    /// </summary>
    [Collection("Player")]
    public class FacebookTests
    {
        private const string FirstLobbyButton = "Lobby/ScrollView/Content/LobbyPage(Clone)/Slot1";
        private const string Dialogs = "Managers/DialogManager/";
        private const string MenuButton = "ToolsScene/TopBar/TopBarContainer/MenuButton";
        private const string Menu = Dialogs + "MenuDialogPrefab(Clone)";
        private const string GiftBox = "ToolsScene/SidePanel/MessagesAndGiftsManager/GiftBox";

        /// <summary>
        /// The SDK stand-in's test user (stubs/Facebook/friends.json), as the server names a Facebook identity.
        /// </summary>
        private const string TestUserIdentity = Catalog.FacebookNetwork + ":100000000000001";

        [Fact]
        public void AGuestWhoConnectsFromTheMenuTakesTheirAccountToFacebook()
        {
            using (var game = new GameSession(o => o.StartBalance = 5000))
            {
                game.WaitFor(FirstLobbyButton);
                string guest = UserId();

                // The login screen's Facebook button has no command; the menu's connect signs in again with Facebook.
                game.Run("click " + MenuButton);
                game.Run("click " + Menu + "/FbLoginButton");
                game.WaitFor("Login", 10);
                game.WaitFor(FirstLobbyButton);

                // A first sign-in from a guest with an account moves that account to the Facebook identity.
                Assert.Contains("SyncGuest", game.Server.ReceivedCommands);
                Assert.Equal(guest, UserId());
                Assert.Equal(guest, TestUsersAccount(game));
                Assert.Equal(5000, game.Server.BalanceOf(guest));
                Assert.Equal(AccountType.Facebook, IocManager.Default.Resolve<ILocalDataSettings>().AccountType);
            }
        }

        [Fact]
        public void AFacebookPlayerOnANewDeviceConnectsFromTheFeatureDialogAndGetsTheirAccountBack()
        {
            using (var game = new GameSession())
            {
                string player;
                lock (game.Server.State.Sync)
                {
                    UserAccount account = game.Server.State.CreateUser(Catalog.FacebookNetwork, "100000000000001", game.Server.Options);
                    account.Balance = 7000;
                    player = account.Cid;
                }
                game.WaitFor(FirstLobbyButton);
                Assert.NotEqual(player, UserId());

                // A guest's gift box asks to connect; connecting signs the known Facebook player in.
                game.Run("click " + GiftBox);
                game.Run("click " + Dialogs + "Facebook_connection(Clone)/ConnectButton");
                game.WaitFor("Login", 10);
                game.WaitFor(FirstLobbyButton);

                Assert.Contains("FacebookAuth", game.Server.ReceivedCommands);
                Assert.DoesNotContain("SyncGuest", game.Server.ReceivedCommands);
                Assert.Equal(player, UserId());
                game.WaitUntil(() => Label("ToolsScene/TopBar/TopBarContainer/MoneyBar/MoneyText") == "$7,000", 10, "the player's balance");
            }
        }

        [Fact]
        public void LogoutReturnsToTheLoginScreenAndAGuest()
        {
            using (var game = new GameSession())
            {
                string player = StartAsFacebookPlayer(game);

                game.Run("click " + MenuButton);
                game.Run("click " + Menu + "/LogoutButton");
                game.WaitFor("Login", 10);
                Assert.False(FB.IsLoggedIn);

                // The login screen signs in as the device's guest, who has no Facebook features.
                game.WaitFor(FirstLobbyButton);
                Assert.NotEqual(player, UserId());
                Assert.Equal(AccountType.Guest, IocManager.Default.Resolve<ILocalDataSettings>().AccountType);
                game.Run("click " + GiftBox);
                game.WaitFor(Dialogs + "Facebook_connection(Clone)/ConnectButton", 5);
            }
        }

        [Fact]
        public void RefusedPermissionsAreAskedForAndTheSignInGoesOn()
        {
            using (var game = new GameSession())
            {
                FB.LoginAnswer = TestLoginAnswer.RefusePermissions;
                string player = StartAsFacebookPlayer(game);

                // Asked for after the sign-in, refused, and the player is in with Facebook all the same.
                Assert.Contains("FacebookAuth", game.Server.ReceivedCommands);
                Assert.Equal(player, TestUsersAccount(game));
                string permissions = null;
                FB.API("/me/permissions", Facebook.HttpMethod.GET, r => permissions = r.Text);
                game.WaitUntil(() => permissions != null, 1, "the permissions");
                foreach (string permission in new[] { "user_birthday", "email", "user_friends" })
                {
                    Assert.Contains("{\"permission\":\"" + permission + "\",\"status\":\"declined\"}", permissions);
                }
            }
        }

        [Fact]
        public void TheAdminPanelGetsTheFacebookFriends()
        {
            using (var game = new GameSession(o => o.AdminUsers = true))
            using (var friends = new Heard<AllSocialFriendsEventPayload>())
            {
                StartAsFacebookPlayer(game);

                game.Run("click Managers/AdminPanel/AdminButton");
                game.Run("click Social");
                game.Run("click GetAllFriendsButton");
                game.WaitUntil(() => friends.Items.Count > 0, 5, "the friends");

                // The test user's seven friends, the club friends among them.
                Assert.Null(friends.Items[0].Error);
                var list = friends.Items[0].SocialFriendsData.SocialFriendsList;
                Assert.Equal(7, list.Count);
                for (int i = 0; i < Catalog.ClubFriendIds.Length; i++)
                {
                    Assert.Contains(list, f => f.Id == Catalog.ClubFriendIds[i] && f.Name == Catalog.ClubFriendNames[i]);
                }
            }
        }

        [Fact]
        public void AfterFreeSpinsGiftSpinsGoToTheFriendsAndAreReportedAsSpins()
        {
            using (var game = new GameSession(o => { o.StartBalance = 5000; o.AdminUsers = true; }))
            using (var answers = new Heard<AppRequestEventPayload>())
            {
                string uid = StartAsFacebookPlayer(game);
                int requests = FB.AppRequests.Count;
                game.TurnLobbyTo(0);
                game.Run("click " + FirstLobbyButton);
                game.WaitFor("MedievalCrown/BottomBar/SpinButton", 30);
                game.Run("wait 2");

                // A free spins round that wins offers to share gift spins with up to six club friends.
                IocManager.Default.Resolve<IGameManager>().CurrentCheatNumber = "2";
                game.Run("click MedievalCrown/BottomBar/SpinButton");
                string end = Dialogs + "FreeSpinsEndDialog(Clone)/ContinueButton";
                game.WaitFor(end, 180);
                game.Run("click " + end);
                string dialog = Dialogs + "ShareGifts(Clone)";
                game.WaitFor(dialog + "/SendButton", 10);
                Assert.Equal("Share A Spin!", Label(dialog + "/Title"));
                string[] shown = Enumerable.Range(1, 6).Select(i => dialog + "/Friend" + i + "/PanelButton/FriendName")
                    .Where(path => GameObject.Find(path) != null).Select(Label).ToArray();
                Assert.NotEmpty(shown);

                // Signed out of Facebook the request fails, and the failure is the spin gift's.
                FB.Logout();
                game.Run("click " + dialog + "/SendButton");
                game.WaitUntil(() => answers.Items.Count == 1, 5, "the failed request");
                Assert.Equal(SocialRequestType.SpinGift, answers.Items[0].SocialRequestType);
                FB.Login(string.Empty, null);
                game.Run("click " + dialog + "/SendButton");

                // One request for spins to them all, reported to the server as spins.
                game.WaitUntil(() => FB.AppRequests.Count > requests, 5, "the app request");
                Assert.Equal("\"req_type\":2", FB.AppRequests.Last().Data);
                Assert.Equal(shown.Select(name => Catalog.ClubFriendIds[Array.IndexOf(Catalog.ClubFriendNames, name)]).OrderBy(id => id),
                    FB.AppRequests.Last().To.OrderBy(id => id));
                game.WaitUntil(() => SentGifts(game, uid, 2) == shown.Length, 10, "the spins reported");
                Assert.Equal(0, SentGifts(game, uid, 1));
                game.WaitUntil(() => GameObject.Find(dialog) == null, 5, "the dialog closed");
            }
        }

        [Fact]
        public void GiftSpinsAFriendSentAreCollectedFromTheInboxAndShowInTheLobby()
        {
            using (var game = new GameSession())
            {
                string uid = StartAsFacebookPlayer(game);

                // Coins take the same way in (CoinDialogTests); spins are credited as gift spins.
                game.Server.AddGift(uid, Catalog.ClubFriendIds[0], Catalog.ClubFriendNames[0], 2);
                game.WaitUntil(() => Label("ToolsScene/SidePanel/MessagesAndGiftsManager/Envelope/Count") == "1", 40, "the next fetch");
                game.Run("click ToolsScene/SidePanel/MessagesAndGiftsManager/Envelope");
                string panel = Dialogs + "Gifts&Inbox(Clone)/MessagesTab/Panel1";
                game.WaitFor(panel + "/AcceptButton");
                Assert.Equal(Catalog.ClubFriendNames[0] + " has sent you gift spins", Label(panel + "/Message"));
                Assert.Null(GameObject.Find("Lobby/GiftSpinsLobby(Clone)"));

                game.Run("click " + panel + "/AcceptButton");
                game.WaitFor("Lobby/GiftSpinsLobby(Clone)", 10);
                lock (game.Server.State.Sync)
                {
                    Assert.Equal(Catalog.GiftSpins, game.Server.State.UsersByCid[uid].GiftSpins);
                    Assert.Empty(game.Server.State.UsersByCid[uid].Gifts);
                }
                Assert.Equal(Catalog.GiftSpins, IocManager.Default.Resolve<IUserData>().BasicUserData.GiftSpins);
            }
        }

        /// <summary>
        /// Starts as a player whose last account was Facebook, so the start signs in with it; the server's user, once in
        /// the lobby.
        /// </summary>
        private static string StartAsFacebookPlayer(GameSession game)
        {
            IocManager.Default.Resolve<ILocalDataSettings>().AccountType = AccountType.Facebook;
            game.WaitFor(FirstLobbyButton);
            return UserId();
        }

        /// <summary>
        /// The server's account of the test user's Facebook identity.
        /// </summary>
        private static string TestUsersAccount(GameSession game)
        {
            lock (game.Server.State.Sync)
            {
                return game.Server.State.FindByIdentity(TestUserIdentity).Cid;
            }
        }

        private static string UserId()
        {
            return IocManager.Default.Resolve<IUserData>().UserId;
        }

        private static int SentGifts(GameSession game, string uid, int type)
        {
            lock (game.Server.State.Sync)
            {
                int sent;
                game.Server.State.UsersByCid[uid].SentGiftCounts.TryGetValue(type, out sent);
                return sent;
            }
        }

        private static string Label(string path)
        {
            return GameObject.Find(path).GetComponent<BitMapLabel>().text;
        }
    }
}
