/*
 * An admin panel module whose public, parameterless methods each build one dialog payload from
 * fixed values and publish it on the shared messenger, so each dialog type can be opened on
 * demand. Start lays out the two scroll objects, resolves the game manager and caches a machine id
 * of at least 1. The paytable, free spins, jackpot and bonus end methods then reuse that id, so
 * they depend on Start having run first. A few methods read live values from injected services
 * (user data, global network data) and one writes into user data before publishing. Dismiss
 * publishes a dismiss payload instead of an open payload.
 */
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using UnityEngine;
using UnityEngine.UI;

namespace cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts.Modules
{
    /// <summary>
    /// Admin module that publishes open-dialog payloads filled with fixed values; it adds only two
    /// scroll fields and two cached values to the base module.
    /// </summary>
    public class DialogsPanel : BaseAdminModule
    {
        #region Properties

        /// <summary>
        /// Public, so Unity serializes it and it can be assigned in the Inspector; Start passes it
        /// to FitToParent together with ScrollViewContent.
        /// </summary>
        public GameObject ScrollView;
        public GameObject ScrollViewContent;

        /// <summary>
        /// Resolved once in Start and only used there to read the current machine id.
        /// </summary>
        private IGameManager _gameManager;
        /// <summary>
        /// Snapshot of the machine id taken in Start and clamped to at least 1. It is not refreshed
        /// later, so a machine change after Start is not reflected in the dialogs that use it.
        /// Before Start runs it holds the int default of 0.
        /// </summary>
        private int _machineId;

        #endregion

        /// <summary>
        /// Runs the base module's Start before this panel's own setup, then caches the services and
        /// values that the dialog methods read.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // Both scroll objects get the same FitToParent flags (true, false), the view first and
            // then its content.
            FitToParent(ScrollView, true, false);
            FitToParent(ScrollViewContent, true, false);

            // The service lookup happens at Start rather than at construction, so the container
            // must already have an IGameManager registered when this component starts.
            _gameManager = IocManager.Default.Resolve<IGameManager>();
            _machineId = _gameManager.CurrentMachineId;
            // Any id below 1 is replaced by 1: a current id of 0 or -3 becomes 1, while 7 stays 7.
            // This keeps the machine-bound payloads from receiving a non-positive id.
            if (_machineId < 1)
            {
                _machineId = 1;
            }
        }

        /// <summary>
        /// Opens the special purchase dialog with a single regular package of 15 products,
        /// published at Normal priority.
        /// </summary>
        public void SpecialSaleDialog()
        {
            // The global:: prefix makes the name resolve from the root namespace. Inside namespace
            // cyreno.SlotsClub.Assets..., a bare Assets would bind to cyreno.SlotsClub.Assets
            // first, so the prefix is needed to reach the Assets.Infrastructure types.
            var purchases = new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.PurchasePackagesObj
                                {
                                    Regular = new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.Regular
                                                  {
                                                      // SaleTimeEndSecs is 60 * 55 = 3300 seconds, that is
                                                      // 55 minutes.
                                                      Title = "Super Sale",
                                                      SaleTimeEndSecs = 60 * 55,
                                                      Step = 13,
                                                      InAppProducts =
                                                          new System.Collections.Generic.List
                                                              <global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing
                                                              .DataObjects.
                                                              InAppProduct>
                                                              {
                                                                  // Coins cycle 10000, 11000, 12000, 13000, 14000
                                                                  // across the list. Each 14000 entry carries the next
                                                                  // higher price, so prices run 5 (four items), 10
                                                                  // (five), 20 (five) and 50 (the last one).
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 5,
                                                                          Coins = 10000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 5,
                                                                          Coins = 11000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 5,
                                                                          Coins = 12000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 5,
                                                                          Coins = 13000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 10,
                                                                          Coins = 14000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 10,
                                                                          Coins = 10000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 10,
                                                                          Coins = 11000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 10,
                                                                          Coins = 12000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 10,
                                                                          Coins = 13000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 20,
                                                                          Coins = 14000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 20,
                                                                          Coins = 10000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 20,
                                                                          Coins = 11000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 20,
                                                                          Coins = 12000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 20,
                                                                          Coins = 13000
                                                                      },
                                                                  new global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct
                                                                      {
                                                                          MarketId = "SomeId",
                                                                          Price = 50,
                                                                          Coins = 14000
                                                                      }
                                                              }
                                                  }
                                };

            // The explicit generic argument publishes the payload typed as BaseOpenDialogPayload
            // rather than its concrete type. SpecialOfferDialog and Dismiss do not do this and let
            // the type be inferred.
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(
                new SpecialPurchaseOpenDialogPayload(purchases, DialogPriority.Normal));
        }

        /// <summary>
        /// Publishes an admin deposit open payload with fixed constructor values, then writes a log
        /// line.
        /// </summary>
        public void AdminDeposit()
        {
            var payload = new AdminDepositOpenDialogPayload(10, 1000, "Just money");
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(payload);
            // Logged only after Publish returns; if Publish throws, nothing is logged.
            Debug.Log("Admin Deposit sended");
        }

        /// <summary>
        /// Builds an admin message with title, subtitle, text and image URL, and publishes it at
        /// Normal priority.
        /// </summary>
        public void AdminMessageDialog()
        {
            IMessenger messenger = Singleton<IMessenger, Messenger>.Default;
            // The priority is cast to int here and cast back to DialogPriority at the constructor;
            // the round trip yields the same Normal value.
            var priority = (int) DialogPriority.Normal;

            // Fully qualified from the root namespace, although the Networking.Commands namespace
            // is already imported.
            var message = new global::cyreno.SlotsClub.Common.U3D.Networking.Commands.AdminMessage();
            message.Title = "Admin Panel Title";
            message.SubTitle = "Admin Panel Subtitle";
            message.Text = "Admin Panel Text";
            message.ImageUrl = "http://media.example//images//buy//Mobile_Sale_Banner.jpg";
            messenger.Publish<BaseOpenDialogPayload>(new AdminMessageOpenDialogPayload((DialogPriority) priority, message));
        }

        /// <summary>
        /// Publishes a request payload instead of an open-dialog payload. It has no priority, and
        /// its type is inferred as SpecialOfferRequestPayload, not BaseOpenDialogPayload.
        /// </summary>
        public void SpecialOfferDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SpecialOfferRequestPayload(false));
        }

        /// <summary>
        /// Wraps a single message string in a client session object and publishes it at Normal
        /// priority, using the same int round-trip of the priority as AdminMessageDialog.
        /// </summary>
        public void ClientSessionDialog()
        {
            IMessenger messenger = Singleton<IMessenger, Messenger>.Default;
            var priority = (int) DialogPriority.Normal;

            var message = new ClientSessionObj();
            message.Message = "Admin panel message";
            messenger.Publish<BaseOpenDialogPayload>(new ClientSessionOpenDialogPayload((DialogPriority) priority, message));
        }

        /// <summary>
        /// Opens the invite friends dialog with the 24 entries from GetInvitableFriends, 5 coins
        /// per friend and an excluded count of 2.
        /// </summary>
        public void InviteFriendsDialog()
        {
            // A new list is built on every call, so edits to it never carry over to the next
            // dialog.
            System.Collections.Generic.List<InvitableFriend> friends = GetInvitableFriends();

            IMessenger messenger = Singleton<IMessenger, Messenger>.Default;
            var priority = (int) DialogPriority.Normal;

            var obj = new InvitableFriendsObj();
            obj.CoinsPerFriend = 5;
            obj.ExcludedCount = 2;
            obj.InvitableFriends = friends;
            messenger.Publish<BaseOpenDialogPayload>(new InviteFriendsOpenDialogPayload((DialogPriority) priority, obj));
        }

        /// <summary>
        /// Publishes a purchase notification for a successful consume (IsResultOk true) of 5000
        /// coins.
        /// </summary>
        public void PurchaseNotifyDialog()
        {
            IMessenger messenger = Singleton<IMessenger, Messenger>.Default;

            var obj = new ConsumeMobilePurchaseObj();
            obj.CoinsBought = 5000;
            obj.IsResultOk = true;

            messenger.Publish<BaseOpenDialogPayload>(new PurchaseNotifyOpenDialogPayload(obj, DialogPriority.Normal));
        }

        /// <summary>
        /// The friends list comes from the live user data, so its contents depend on the current
        /// state of GiftableFriendsData rather than on fixed values.
        /// </summary>
        public void ShareCoinsGiftsDialog()
        {
            // The lookup is done per call, not cached in Start, so the current IUserData
            // registration is always used.
            IUserData userData = IocManager.Default.Resolve<IUserData>();
            System.Collections.Generic.IList<ClubFriendObj> friends =
                userData.GiftableFriendsData.GetSixFriendsToGift(SocialRequestType.CoinsGift);

            // The same SocialRequestType.CoinsGift is used both for the friend lookup and for the
            // payload, so the list and the request kind agree.
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new ShareGiftsOpenDialogPayload(DialogPriority.Normal,
                                                                                             friends,
                                                                                             SocialRequestType
                                                                                                 .CoinsGift));
        }

        /// <summary>
        /// Publishes an error payload at Normal priority with fixed title, subtitle, code, body and
        /// button strings.
        /// </summary>
        public void PurchaseFailedDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(
                                                                 DialogPriority.Normal, "Oops", "Something went wrong",
                                                                 "(2003)",
                                                                 "Something went wrong with payment service, Please try again later or contact support.",
                                                                 "OK"));
        }

        /// <summary>
        /// The only method here that publishes at High priority; every other open payload uses
        /// Normal.
        /// </summary>
        public void ErrorDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(
                                                                 DialogPriority.High, "Oops", "Facebook error",
                                                                 "(4005)", "Don’t worry, please try back later.",
                                                                 "OK"));
        }

        /// <summary>
        /// Reuses the generic payload with string.Empty as the subtitle, so only the title, body
        /// and button text are filled.
        /// </summary>
        public void AllFriendInvited()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(
                new GenericOpenDialogPayload(DialogPriority.Normal,
                                             "Congratulations!",
                                             string.Empty,
                                             "You have invited all of your friends in the past 24 hours. You may invite your friends again later on",
                                             "OK"));
        }

        /// <summary>
        /// Publishes the gifts payload with its boolean argument set to true.
        /// </summary>
        public void GiftsDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new GiftsOpenDialogPayload(true, DialogPriority.Normal));
        }

        /// <summary>
        /// Passes 2 and null as the first two constructor arguments.
        /// </summary>
        public void NewMachineDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new NewMachineOpenDialogPayload(2, null,
                                                                                             DialogPriority.Normal));
        }

        /// <summary>
        /// Unlike the machine id, the replenish timer is read on each call, so the current init
        /// params are used. If InitParams is null, the property access throws before anything is
        /// published.
        /// </summary>
        public void GetCoinsDialog()
        {
            IGlobalNetworkData globalNetworkData = IocManager.Default.Resolve<IGlobalNetworkData>();
            long ms = globalNetworkData.InitParams.ReplenishCoinsTimer;

            // The timer value is passed through unchanged, together with the fixed 8000000.
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new GetCoinsOpenDialogPayload(DialogPriority.Normal, ms,
                                                                                           8000000));
        }

        /// <summary>
        /// Sends a default-constructed PurchaseObj with none of its members set.
        /// </summary>
        public void PurchaseConfirmationDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(
                new PurchaseConfirmationOpenDialogPayload(new PurchaseObj(), DialogPriority.Normal));
        }

        /// <summary>
        /// Uses the machine id cached in Start, which is never below 1 once Start has run.
        /// </summary>
        public void PaytableDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(
                new PaytableOpenDialogPayload(_machineId, DialogPriority.Normal));
        }

        /// <summary>
        /// Passes 1000 and 5 along with the cached machine id.
        /// </summary>
        public void FreeSpinsDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(
                new FreeSpinsEndOpenDialogPayload(1000, 5, _machineId, DialogPriority.Normal));
        }

        /// <summary>
        /// Passes 9999999 with the cached machine id and string.Empty as the last argument.
        /// </summary>
        public void JackpotDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(
                new JackpotOpenDialogPayload(DialogPriority.Normal, 9999999, _machineId, string.Empty));
        }

        public void LevelUpDialog()
        {
            IMessenger messenger = Singleton<IMessenger, Messenger>.Default;

            var obj = new LevelUpBonusObj();
            obj.Level = 3;
            // The Prizes list is created before the Add calls, so it is never null when they run.
            obj.Prizes = new System.Collections.Generic.List<LevelUpPrizeObj>();
            obj.Prizes.Add(new LevelUpPrizeObj {PrizeType = "Lines", Value = 10});
            obj.Prizes.Add(new LevelUpPrizeObj {PrizeType = "BetPerLine", Value = 10});
            obj.Prizes.Add(new LevelUpPrizeObj {PrizeType = "Money", Value = 100});
            messenger.Publish<BaseOpenDialogPayload>(new LevelUpOpenDialogPayload(obj, DialogPriority.Normal));
        }

        /// <summary>
        /// The member bonus, menu, rate us, member card and member rank up methods each publish a
        /// payload carrying only the Normal priority.
        /// </summary>
        public void MemberBonusDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new MemberBonusOpenDialogPayload(DialogPriority.Normal));
        }

        /// <summary>
        /// Passes 130 and 250 along with the cached machine id.
        /// </summary>
        public void BonusEndDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(
                new EndBonusOpenDialogPayload(DialogPriority.Normal, 130, 250, _machineId));
        }

        /// <summary>
        /// Passes 100 as the only value besides the priority.
        /// </summary>
        public void BonusStartDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new StartBonusOpenDialogPayload(DialogPriority.Normal, 100));
        }

        public void MenuDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new MenuOpenDialogPayload(DialogPriority.Normal));
        }

        /// <summary>
        /// Fills every text slot of the generic payload, unlike AllFriendInvited, which leaves the
        /// subtitle empty.
        /// </summary>
        public void GenericDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(
                new GenericOpenDialogPayload(DialogPriority.Normal, "Test Title", "Test SubTitle", "testing testing",
                                             "OK"));
        }

        /// <summary>
        /// The URL is passed as given; the payload receives no other data besides the priority.
        /// </summary>
        public void WebViewDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(
                new WebViewOpenDialogPayload("http://info.example/iphone/about.php",
                                             DialogPriority.Normal));
        }

        public void RateUsDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new RateUsOpenDialogPayload(DialogPriority.Normal));
        }

        public void MemberCardDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new MemberCardOpenDialogPayload(DialogPriority.Normal));
        }

        public void MemberRankUpDialog()
        {
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new MemberRankUpOpenDialogPayload(DialogPriority.Normal));
        }

        /// <summary>
        /// Replaces the piggy bank data in the shared user data, then opens the unlock safe dialog.
        /// </summary>
        public void UnlockSafeDialog()
        {
            // The replacement persists after this method returns, so anything reading PiggyBankObj
            // later sees these values until they are set again. It is assigned before the publish
            // so the data is already in place when the payload goes out.
            var userData = IocManager.Default.Resolve<IUserData>();
            // fake ahead
            userData.PiggyBankObj = new GetPiggyBankObj
                                        {
                                            Amount = 1100,
                                            PiggyBankDelta = 100,
                                            PiggyBankTotalAmount = 1100,
                                            PriceInCents = 299,
                                            ProductId = "TestProductId"
                                        };
            // The boolean argument is false here.
            Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new UnlockSafeOpenDialogPayload(DialogPriority.Normal, false));
        }

        /// <summary>
        /// Publishes a base dismiss payload with no priority or data; it is inferred as
        /// BaseDismissDialogPayload, not published as an open payload.
        /// </summary>
        public void Dismiss()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new BaseDismissDialogPayload());
        }

        /// <summary>
        /// Returns a new list of 24 friends each time, named Test Friend 01 to 24, each with its
        /// own token string.
        /// </summary>
        private System.Collections.Generic.List<InvitableFriend> GetInvitableFriends()
        {
            return new System.Collections.Generic.List<InvitableFriend>
                       {
                           new InvitableFriend {Name = "Test Friend 01", Token = "1000000001"},
                           new InvitableFriend {Name = "Test Friend 02", Token = "1000000002"},
                           new InvitableFriend {Name = "Test Friend 03", Token = "1000000003"},
                           new InvitableFriend {Name = "Test Friend 04", Token = "1000000004"},
                           new InvitableFriend {Name = "Test Friend 05", Token = "1000000005"},
                           new InvitableFriend {Name = "Test Friend 06", Token = "1000000006"},
                           new InvitableFriend {Name = "Test Friend 07", Token = "1000000007"},
                           new InvitableFriend {Name = "Test Friend 08", Token = "1000000008"},
                           new InvitableFriend {Name = "Test Friend 09", Token = "1000000009"},
                           new InvitableFriend {Name = "Test Friend 10", Token = "1000000010"},
                           new InvitableFriend {Name = "Test Friend 11", Token = "1000000011"},
                           new InvitableFriend {Name = "Test Friend 12", Token = "1000000012"},
                           new InvitableFriend {Name = "Test Friend 13", Token = "1000000013"},
                           new InvitableFriend {Name = "Test Friend 14", Token = "1000000014"},
                           new InvitableFriend {Name = "Test Friend 15", Token = "1000000015"},
                           new InvitableFriend {Name = "Test Friend 16", Token = "100000000000016"},
                           new InvitableFriend {Name = "Test Friend 17", Token = "1000000017"},
                           new InvitableFriend {Name = "Test Friend 18", Token = "1000000018"},
                           new InvitableFriend {Name = "Test Friend 19", Token = "1000000019"},
                           new InvitableFriend {Name = "Test Friend 20", Token = "1000000020"},
                           new InvitableFriend {Name = "Test Friend 21", Token = "1000000021"},
                           new InvitableFriend {Name = "Test Friend 22", Token = "1000000022"},
                           new InvitableFriend {Name = "Test Friend 23", Token = "1000000023"},
                           new InvitableFriend {Name = "Test Friend 24", Token = "1000000024"}
                       };
        }
    }
}
