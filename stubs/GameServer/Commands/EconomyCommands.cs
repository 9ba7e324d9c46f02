// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Bonuses and the economy: hourly bonus, member bonus pot, piggy bank, replenished coins,
    /// store packages, receipt verification and the crediting of purchases, purchase bonuses,
    /// coupons, admin deposits and the admin commands. A purchase is credited only after its
    /// receipt verified, and a receipt verifies only if a test marked it paid
    /// (<see cref="GameServerHost.MarkPaid"/>); each transaction is credited once.
    /// </summary>
    public sealed class EconomyCommands : CommandSet
    {
        public EconomyCommands(GameServerHost host) : base(host)
        {
        }

        public override void Register(IDictionary<string, Func<ServerRequest, ServerReply>> commands)
        {
            commands["GetHourlyBonus"] = r => WithUser(r, "GetHourlyBonus", u => ServerReply.Json(ReplyElements.HourlyBonus(State, u)));
            commands["CollectHourlyBonus"] = r => WithUser(r, "CollectHourlyBonus", CollectHourlyBonus);
            commands["GetBonusPotStatus"] = r => WithUser(r, "GetBonusPotStatus", u => ServerReply.Json(ReplyElements.BonusPotStatus(u)));
            commands["CollectBonusPot"] = r => WithUser(r, "CollectBonusPot", CollectBonusPot);
            commands["GetPiggyBank"] = r => WithUser(r, "GetPiggyBank", u => ServerReply.Json(ReplyElements.PiggyBank(u)));
            commands["GetReplenishCoinsStatus"] = r => WithUser(r, "GetReplenishCoinsStatus", u => ServerReply.Json(ReplyElements.ReplenishStatus(State, u)));
            commands["ReplenishCoins"] = r => WithUser(r, "ReplenishCoins", ReplenishCoins);
            commands["CMD_PURCHASE_PACKAGES"] = PurchasePackages;
            commands["ReceiptVerification"] = ReceiptVerification;
            commands["ConsumeMobilePurchase"] = r => WithUser(r, "ConsumeMobilePurchase", u => Consume(r, u, "ConsumeMobilePurchase"));
            commands["CollectPurchase"] = r => WithUser(r, "CollectPurchase", u => Consume(r, u, "CollectPurchase"));
            commands["GetPurchases"] = r => WithUser(r, "GetPurchases", GetPurchases);
            commands["CMD_PURCHASE_HISTORY"] = PurchaseHistory;
            commands["CollectPurchaseBonus"] = r => WithUser(r, "CollectPurchaseBonus", u => CollectPurchaseBonus(r, u));
            commands["GetPromo"] = r => WithUser(r, "GetPromo", u => GetPromo(r));
            commands["CollectAdminDeposit"] = r => WithUser(r, "CollectAdminDeposit", u => CollectAdminDeposit(r, u));
            commands["SetGiftSpin"] = r => WithAdmin(r, "SetGiftSpin", u => SetGiftSpin(r, u));
            commands["ResetUser"] = r => WithAdmin(r, "ResetUser", ResetUser);
            commands["SetUserXpLevel"] = r => WithAdmin(r, "SetUserXpLevel", u => SetUserXpLevel(r, u));
        }

        #region Bonuses

        private ServerReply CollectHourlyBonus(UserAccount user)
        {
            var reply = Element("CollectHourlyBonus");
            if (State.Now < user.NextHourlyBonusAt)
            {
                reply["collected"] = false;
                reply["bonus"] = 0;
                return ServerReply.Json(reply);
            }
            var bonus = ReplyElements.HourlyBonusAmount(user);
            Credit(user, bonus);
            user.NextHourlyBonusAt = State.Now.AddSeconds(Catalog.HourlyBonusIntervalSec);
            reply["collected"] = true;
            reply["bonus"] = bonus;
            return Elements(reply, ReplyElements.UserCurrency(user), ReplyElements.HourlyBonus(State, user));
        }

        /// <summary>
        /// Pays the whole pot once it reached its minimum; the pot starts again from nothing.
        /// </summary>
        private ServerReply CollectBonusPot(UserAccount user)
        {
            if (user.BonusPot < Catalog.BonusPotMinAmount)
            {
                return ServerReply.CommandError("CollectBonusPot", "bonus pot below its minimum");
            }
            var collected = user.BonusPot;
            user.BonusPot = 0;
            Credit(user, collected);
            var reply = Element("CollectBonusPot");
            reply["collected"] = collected;
            reply["amount"] = user.BonusPot;
            return Elements(reply, ReplyElements.UserCurrency(user));
        }

        /// <summary>
        /// Free coins a limited number of times per window.
        /// </summary>
        private ServerReply ReplenishCoins(UserAccount user)
        {
            ReplyElements.RollReplenishWindow(State, user);
            var reply = Element("ReplenishCoins");
            if (user.ReplenishCount >= Catalog.ReplenishMax)
            {
                reply["success"] = false;
                reply["coins"] = 0;
                return Elements(reply, ReplyElements.ReplenishStatus(State, user));
            }
            if (user.ReplenishCount == 0)
            {
                user.ReplenishWindowStart = State.Now;
            }
            user.ReplenishCount++;
            Credit(user, Catalog.ReplenishCoins);
            reply["success"] = true;
            reply["coins"] = Catalog.ReplenishCoins;
            return Elements(reply, ReplyElements.ReplenishStatus(State, user), ReplyElements.UserCurrency(user));
        }

        #endregion

        #region Store

        /// <summary>
        /// The packages, with coins scaled by the user's rank, and the special offer (the client
        /// asks for it at the regular URL); on the special-sale URL the sale starts at its first
        /// package (step 1). Read through the client's own callback, so no "cmd".
        /// </summary>
        private ServerReply PurchasePackages(ServerRequest request)
        {
            var user = FindUser(request);
            var multiplier = user == null ? 1.0 : Catalog.RankCoinPackageMultiplier[Catalog.RankOf(user.RankPoints) - 1];
            var items = new JsonArray();
            foreach (var package in Catalog.RegularPackages)
            {
                var coins = ScaledCoins(package.Coins, multiplier);
                items.Add(new JsonObject
                {
                    ["market_id"] = package.MarketId,
                    ["price"] = JsonOut.Float(package.Price),
                    ["sale_price"] = JsonOut.Float(package.Price),
                    ["coins"] = coins,
                    ["sale_coins"] = coins,
                    ["sale_free_percentage"] = 0,
                });
            }
            var reply = new JsonObject
            {
                ["regular"] = new JsonObject
                {
                    ["version"] = 1,
                    ["is_sale"] = false,
                    ["title"] = "Coins",
                    ["sale_pic_url"] = string.Empty,
                    ["sale_time_end_sec"] = 0,
                    ["step"] = request.Path == GameServerHost.SpecialPackagesPath ? 1 : 0,
                    ["bonus_value"] = Catalog.PurchaseBonusPercent,
                    ["items"] = items,
                },
            };
            var special = new JsonArray();
            foreach (var package in Catalog.SpecialPackages)
            {
                special.Add(new JsonObject
                {
                    ["market_id"] = package.MarketId,
                    ["price"] = JsonOut.Float(package.Price),
                    ["old_price"] = JsonOut.Float(package.OldPrice),
                    ["coins"] = ScaledCoins(package.Coins, multiplier),
                });
            }
            reply["special"] = new JsonObject { ["title"] = "Special offer", ["bg_url"] = string.Empty, ["items"] = special };
            return ServerReply.Json(reply);
        }

        /// <summary>
        /// Checks a store receipt. Only receipts marked paid verify; the first check gives the
        /// purchase its transaction id ("Success"); later checks say whether it was credited
        /// ("SuccessCollected") or not ("SuccessUncollected"). Anything else is "Error".
        /// </summary>
        private ServerReply ReceiptVerification(ServerRequest request)
        {
            var user = FindUser(request);
            var receipt = request.Get("receipt");
            if (user == null)
            {
                return VerificationReply("Error", string.Empty, "unknown user");
            }
            if (string.IsNullOrEmpty(receipt))
            {
                return VerificationReply("Error", string.Empty, "missing receipt");
            }
            string productId;
            if (!State.PaidReceipts.TryGetValue(receipt, out productId))
            {
                return VerificationReply("Error", string.Empty, "receipt not paid");
            }
            PurchaseRecord purchase;
            if (State.PurchasesByReceipt.TryGetValue(receipt, out purchase))
            {
                if (purchase.UserId != user.Cid)
                {
                    return VerificationReply("Error", string.Empty, "receipt belongs to another user");
                }
                return VerificationReply(purchase.Consumed ? "SuccessCollected" : "SuccessUncollected", purchase.TransactionId, "already verified");
            }
            var coins = ProductCoins(user, productId);
            if (coins < 0)
            {
                return VerificationReply("Error", string.Empty, "unknown product " + productId);
            }
            purchase = new PurchaseRecord
            {
                TransactionId = State.NewTransactionId(),
                Receipt = receipt,
                ProductId = productId,
                UserId = user.Cid,
                Coins = coins,
                VerifiedAt = State.Now,
            };
            State.PurchasesByReceipt[receipt] = purchase;
            State.PurchasesByTransaction[purchase.TransactionId] = purchase;
            return VerificationReply("Success", purchase.TransactionId, "verified");
        }

        /// <summary>
        /// Credits a verified purchase of this user once (the piggy bank's product pays the piggy
        /// bank and empties it), leaving a purchase bonus for the next login.
        /// </summary>
        private ServerReply Consume(ServerRequest request, UserAccount user, string cmd)
        {
            var transactionId = request.Get("transactionId");
            PurchaseRecord purchase;
            if (string.IsNullOrEmpty(transactionId) || !State.PurchasesByTransaction.TryGetValue(transactionId, out purchase)
                || purchase.UserId != user.Cid || purchase.Consumed)
            {
                var refused = Element(cmd);
                refused["error"] = "no verified, uncredited purchase " + transactionId;
                refused["result"] = false;
                refused["success"] = false;
                refused["transactionId"] = transactionId ?? string.Empty;
                return ServerReply.Json(refused);
            }
            if (purchase.ProductId == Catalog.PiggyBankProduct)
            {
                purchase.Coins = user.PiggyBank;
                user.PiggyBank = Catalog.PiggyBankSeed;
            }
            purchase.Consumed = true;
            Credit(user, purchase.Coins);
            user.IsBuyer = true;
            var bonus = purchase.Coins * Catalog.PurchaseBonusPercent / 100;
            if (bonus > 0)
            {
                user.PurchaseBonuses[purchase.TransactionId] = bonus;
            }

            var reply = Element(cmd);
            if (cmd == "CollectPurchase")
            {
                reply["amount"] = purchase.Coins;
                reply["pid"] = 0;
                reply["success"] = true;
                reply["money"] = user.Balance;
                reply["type"] = 1;
                reply["packageId"] = purchase.ProductId;
                reply["transactionId"] = purchase.TransactionId;
            }
            else
            {
                reply["result"] = true;
                reply["transactionId"] = purchase.TransactionId;
                reply["coinsBought"] = JsonOut.ToInt(purchase.Coins);
            }
            return Elements(reply, ReplyElements.UserCurrency(user));
        }

        private ServerReply GetPurchases(UserAccount user)
        {
            var purchases = new JsonArray();
            var index = 0;
            foreach (var purchase in UserPurchases(user).Where(p => p.Consumed))
            {
                purchases.Add(new JsonObject { ["amount"] = purchase.Coins, ["id"] = ++index });
            }
            var reply = Element("GetPurchases");
            reply["purchases"] = purchases;
            return ServerReply.Json(reply);
        }

        /// <summary>
        /// Every verified purchase of the user, oldest first, as a bare array.
        /// </summary>
        private ServerReply PurchaseHistory(ServerRequest request)
        {
            var user = FindUser(request);
            if (user == null)
            {
                return ServerReply.BadRequest("unknown user", "CMD_PURCHASE_HISTORY");
            }
            var history = new JsonArray();
            foreach (var purchase in UserPurchases(user))
            {
                history.Add(new JsonObject
                {
                    ["transactionId"] = purchase.TransactionId,
                    ["productId"] = purchase.ProductId,
                    ["coins"] = purchase.Coins,
                    ["date"] = purchase.VerifiedAt.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture),
                    ["status"] = purchase.Consumed ? "collected" : "uncollected",
                });
            }
            return ServerReply.Json(history);
        }

        private ServerReply CollectPurchaseBonus(ServerRequest request, UserAccount user)
        {
            var transactionId = request.Get("transactionId");
            long coins;
            if (string.IsNullOrEmpty(transactionId) || !user.PurchaseBonuses.TryGetValue(transactionId, out coins))
            {
                return ServerReply.CommandError("CollectPurchaseBonus", "no purchase bonus " + transactionId);
            }
            user.PurchaseBonuses.Remove(transactionId);
            Credit(user, coins);
            var reply = Element("CollectPurchaseBonus");
            reply["collected"] = new JsonObject { ["transactionId"] = transactionId, ["coins"] = JsonOut.ToInt(coins) };
            return Elements(reply, ReplyElements.UserCurrency(user));
        }

        private IEnumerable<PurchaseRecord> UserPurchases(UserAccount user)
        {
            return State.PurchasesByTransaction.Values.Where(p => p.UserId == user.Cid).OrderBy(p => p.TransactionId, StringComparer.Ordinal);
        }

        private long ProductCoins(UserAccount user, string productId)
        {
            if (productId == Catalog.PiggyBankProduct)
            {
                return user.PiggyBank;
            }
            var package = Catalog.FindPackage(productId);
            if (package == null)
            {
                return -1;
            }
            return ScaledCoins(package.Coins, Catalog.RankCoinPackageMultiplier[Catalog.RankOf(user.RankPoints) - 1]);
        }

        private static long ScaledCoins(long coins, double multiplier)
        {
            return (long)Math.Round(coins * multiplier);
        }

        private static ServerReply VerificationReply(string status, string transactionId, string message)
        {
            return ServerReply.Json(new JsonObject { ["Status"] = status, ["TransactionId"] = transactionId, ["Message"] = message });
        }

        #endregion

        #region Coupons, deposits, admin

        private ServerReply GetPromo(ServerRequest request)
        {
            var pid = request.Get("pid");
            var coupon = Catalog.Coupons.FirstOrDefault(c => c.Pid == pid);
            if (coupon == null)
            {
                return ServerReply.CommandError("GetPromo", "unknown coupon " + pid);
            }
            var reply = Element("GetPromo");
            reply["promotion"] = PromotionData(coupon);
            return ServerReply.Json(reply);
        }

        public static JsonObject PromotionData(Catalog.Coupon coupon)
        {
            return new JsonObject
            {
                ["pid"] = coupon.Pid,
                ["name"] = coupon.Name,
                ["amount"] = coupon.Amount,
                ["type"] = coupon.Type,
                ["expireDate"] = coupon.Expired ? "2015-12-31" : "2099-12-31",
                ["expired"] = coupon.Expired,
            };
        }

        /// <summary>
        /// An empty CollectAdminDeposit element (the client's handler only reads that it came),
        /// then the new currency.
        /// </summary>
        private ServerReply CollectAdminDeposit(ServerRequest request, UserAccount user)
        {
            int id;
            AdminDeposit deposit = null;
            if (request.TryGetInt("depositId", out id))
            {
                deposit = user.AdminDeposits.FirstOrDefault(d => d.Id == id && !d.Collected);
            }
            if (deposit == null)
            {
                return ServerReply.CommandError("CollectAdminDeposit", "no such deposit");
            }
            deposit.Collected = true;
            Credit(user, deposit.Amount);
            return Elements(Element("CollectAdminDeposit"), ReplyElements.UserCurrency(user));
        }

        private ServerReply SetGiftSpin(ServerRequest request, UserAccount user)
        {
            int spins;
            if (!request.TryGetInt("fs", out spins) || spins < 0)
            {
                return ServerReply.CommandError("SetGiftSpin", "bad fs");
            }
            user.GiftSpins = spins;
            return Elements(Element("SetGiftSpin"), ReplyElements.UserCurrency(user));
        }

        private ServerReply ResetUser(UserAccount user)
        {
            State.ResetUser(user, Options);
            return Elements(ReplyElements.UserInfo(user), ReplyElements.LevelInfo(user), ReplyElements.UserCurrency(user));
        }

        private ServerReply SetUserXpLevel(ServerRequest request, UserAccount user)
        {
            int level;
            if (!request.TryGetInt("level", out level) || level < 1 || level > 1000)
            {
                return ServerReply.CommandError("SetUserXpLevel", "bad level");
            }
            user.Level = level;
            user.Xp = Catalog.LevelStartXp(level);
            return Elements(ReplyElements.LevelInfo(user), ReplyElements.UserCurrency(user));
        }

        #endregion

        /// <summary>
        /// The admin panel's commands work for admin users only.
        /// </summary>
        private ServerReply WithAdmin(ServerRequest request, string cmd, Func<UserAccount, ServerReply> handler)
        {
            var user = FindUser(request);
            if (user == null)
            {
                return UnknownUser(cmd);
            }
            return user.IsAdmin ? handler(user) : ServerReply.CommandError(cmd, "not an admin");
        }
    }
}
