using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AndroidBilling;
using Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using GameServer;
using UnityEngine;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// Buying coins, from the player's start against the server stand-in. The store stand-in answers every purchase
    /// as cancelled unless the test marked it paid, here with a receipt the server issued as paid; the server credits
    /// only a verified receipt, once.
    /// </summary>
    [Collection("Player")]
    public class BillingTests
    {
        private const string LobbySlot = "Lobby/ScrollView/Content/LobbyPage(Clone)/Slot1";
        private const string BuyButton = "ToolsScene/TopBar/TopBarContainer/BuyButton";
        private const string MoneyText = "ToolsScene/TopBar/TopBarContainer/MoneyBar/MoneyText";
        private const string BoxesLoader = "Managers/LoaderManager/BoxesLoader";
        private const string Store = "Managers/DialogManager/PurchaseDialog(Clone)";
        private const string SpecialSale = "Managers/DialogManager/SpecialPurchaseDialog(Clone)";
        private const string Notification = "Managers/DialogManager/PurchaseNotifyDialog(Clone)";
        private const string ErrorDialog = "Managers/DialogManager/ErrorDialog(Clone)";

        [Fact]
        public void TheStoreListsTheServersPackages()
        {
            using (var game = new GameSession())
            {
                game.WaitFor(LobbySlot);

                game.Run("click " + BuyButton);
                game.WaitFor(Store, 10);

                for (int i = 0; i < Catalog.RegularPackages.Length; i++)
                {
                    Assert.Equal(Catalog.RegularPackages[i].Coins.ToString("N0", CultureInfo.InvariantCulture),
                        Label(Store + "/PurchaseButton" + (i + 1) + "/Coins"));
                }
                Assert.Null(GameObject.Find(BoxesLoader));
            }
        }

        [Fact]
        public void APurchaseTheStoreAnswersUnpaidCreditsNothingAndTheStoreStaysUsable()
        {
            using (var progress = new Heard<PurchaseProgressPayload>())
            using (var game = new GameSession())
            {
                game.WaitFor(LobbySlot);
                long before = game.Server.BalanceOf(UserId());

                game.Run("click " + BuyButton);
                game.WaitFor(Store, 10);
                game.Run("click " + Store + "/PurchaseButton1");
                game.WaitUntil(() => progress.Items.Count == 1, 5, "the store's answer");

                Assert.Equal(PurchaseProgressState.PurchaseCanceled, progress.Items[0].PurchaseProgressState);
                Assert.Null(GameObject.Find(BoxesLoader));
                Assert.Equal(before, game.Server.BalanceOf(UserId()));
                Assert.DoesNotContain("ReceiptVerification", game.Server.ReceivedCommands);

                // Nothing is left blocking: the store opens again and takes another purchase.
                game.Run("click " + BuyButton);
                game.WaitFor(Store, 10);
                game.Run("click " + Store + "/PurchaseButton2");
                game.WaitUntil(() => progress.Items.Count == 2, 5, "the second answer");
            }
        }

        [Fact]
        public void APaidPurchaseIsVerifiedConsumedAndCreditedOnce()
        {
            using (var progress = new Heard<PurchaseProgressPayload>())
            using (var game = new GameSession())
            {
                game.WaitFor(LobbySlot);
                long before = game.Server.BalanceOf(UserId());
                string receipt = game.Server.IssuePaidReceipt("coins_1");
                BillingPlugin.MarkNextPurchasePaid("coins_1", receipt);

                game.Run("click " + BuyButton);
                game.WaitFor(Store, 10);
                game.Run("click " + Store + "/PurchaseButton1");
                game.WaitFor(Notification, 10);

                long coins = Catalog.RegularPackages[0].Coins;
                Assert.Equal(before + coins, game.Server.BalanceOf(UserId()));
                Assert.Equal(PurchaseProgressState.PurchaseConsumeSuccess, progress.Items.Single().PurchaseProgressState);
                Assert.Contains(receipt, BillingPlugin.ConsumedReceipts);
                game.Run("click " + Notification + "/CollectNowButton");
                game.WaitUntil(() => Label(MoneyText) == Money(before + coins), 5, "the new balance");

                // The store hands the same receipt in again: it is consumed in the store, not credited again.
                BillingPlugin.MarkNextPurchasePaid("coins_1", receipt);
                game.Run("click " + BuyButton);
                game.WaitFor(Store, 10);
                game.Run("click " + Store + "/PurchaseButton1");
                game.WaitUntil(() => BillingPlugin.ConsumedReceipts.Count(r => r == receipt) == 2, 10, "the second consumption");
                game.Run("wait 1");

                Assert.Equal(before + coins, game.Server.BalanceOf(UserId()));
                Assert.Single(game.Server.ReceivedCommands, c => c == "ConsumeMobilePurchase");
                Assert.Null(GameObject.Find(BoxesLoader));
            }
        }

        [Fact]
        public void AReceiptTheServerRefusesCreditsNothing()
        {
            const string forged = "receipt-the-server-never-issued";
            using (var progress = new Heard<PurchaseProgressPayload>())
            using (var game = new GameSession())
            {
                game.WaitFor(LobbySlot);
                long before = game.Server.BalanceOf(UserId());
                BillingPlugin.MarkNextPurchasePaid("coins_1", forged);

                game.Run("click " + BuyButton);
                game.WaitFor(Store, 10);
                game.Run("click " + Store + "/PurchaseButton1");
                game.WaitFor(ErrorDialog, 10);

                Assert.Equal("(2004)", Label(ErrorDialog + "/ErrorCode"));
                Assert.Equal(PurchaseProgressState.VerificationFailed, progress.Items.Single().PurchaseProgressState);
                Assert.Equal(before, game.Server.BalanceOf(UserId()));
                Assert.DoesNotContain("ConsumeMobilePurchase", game.Server.ReceivedCommands);
                Assert.DoesNotContain(forged, BillingPlugin.ConsumedReceipts);
                Assert.Null(GameObject.Find(BoxesLoader));
            }
        }

        [Fact]
        public void ASpecialSalePackageIsBoughtOnTheSamePathAndTheSaleMovesOn()
        {
            using (var progress = new Heard<PurchaseProgressPayload>())
            using (var game = new GameSession(o => o.SpecialSale = true))
            {
                game.WaitFor(LobbySlot);
                long before = game.Server.BalanceOf(UserId());

                game.Run("click " + BuyButton);
                game.WaitFor(SpecialSale, 10);
                const string firstPackage = SpecialSale + "/SaleBuyButton1/Active";

                // Unpaid first: the package stays for sale and its button takes the next click.
                game.Run("click " + firstPackage);
                game.WaitUntil(() => progress.Items.Count == 1, 5, "the store's answer");
                Assert.Equal(PurchaseProgressState.PurchaseCanceled, progress.Items[0].PurchaseProgressState);

                string receipt = game.Server.IssuePaidReceipt("coins_1");
                BillingPlugin.MarkNextPurchasePaid("coins_1", receipt);
                game.Run("click " + firstPackage);
                game.WaitUntil(() => progress.Items.Count == 2, 10, "the purchase's end");

                Assert.Equal(PurchaseProgressState.PurchaseConsumeSuccess, progress.Items[1].PurchaseProgressState);
                Assert.Equal(before + Catalog.RegularPackages[0].Coins, game.Server.BalanceOf(UserId()));
                game.WaitFor(SpecialSale + "/SaleBuyButton1/Bought", 10);

                // Closed, so that the game no longer counts the sale's dialog as open.
                game.Run("click " + SpecialSale + "/CloseButton");
                game.WaitUntil(() => GameObject.Find(SpecialSale) == null, 5, "the sale's dialog closed");
            }
        }

        [Fact]
        public void APackagesErrorShowsItsDialogAndStops()
        {
            using (var game = new GameSession())
            {
                game.WaitFor(LobbySlot);

                Messenger.Default.Publish(new PurchasePackagesObj { Error = "Purchase packages error!" });
                game.WaitFor(ErrorDialog, 5);

                Assert.Equal("(2002)", Label(ErrorDialog + "/ErrorCode"));
                Assert.Null(GameObject.Find(BoxesLoader));
            }
        }

        private static string UserId()
        {
            return IocManager.Default.Resolve<IUserData>().UserId;
        }

        private static string Label(string path)
        {
            return GameObject.Find(path).GetComponent<BitMapLabel>().text;
        }

        private static string Money(long amount)
        {
            return "$" + amount.ToString("N0", CultureInfo.InvariantCulture);
        }
    }
}
