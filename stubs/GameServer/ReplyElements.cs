// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// The elements ({"cmd": ..., fields}) the client's handlers read, built from the state.
    /// Login sends most of them in one array; other replies append the ones their change touches.
    /// Field names are the client's [JsonDataMember] names.
    /// </summary>
    public static class ReplyElements
    {
        #region User

        /// <summary>
        /// The user's club friends (GetFriends): for a Facebook player the test user's friends who
        /// play, by "network:id" as the client sends them on; a guest has none.
        /// </summary>
        public static JsonObject Friends(UserAccount user, string baseUrl)
        {
            var friends = new JsonArray();
            if (user.Network == Catalog.FacebookNetwork)
            {
                for (var i = 0; i < Catalog.ClubFriendIds.Length; i++)
                {
                    friends.Add(new JsonObject
                    {
                        ["id"] = Catalog.FacebookNetwork + ":" + Catalog.ClubFriendIds[i],
                        ["lvl"] = i + 1,
                        ["fn"] = Catalog.ClubFriendNames[i],
                        ["img"] = baseUrl + "/images/friend" + Catalog.ClubFriendIds[i] + ".png",
                        ["llt"] = 0,
                    });
                }
            }
            return new JsonObject { ["cmd"] = "GetFriends", ["friends"] = friends };
        }

        public static JsonObject UserInfo(UserAccount user)
        {
            return new JsonObject
            {
                ["cmd"] = "GetUserInfo",
                ["money"] = user.Balance,
                ["currency"] = user.Currency,
                ["rankPoints"] = JsonOut.ToInt(user.RankPoints),
                ["fs"] = user.GiftSpins,
                ["fullName"] = user.FullName,
                ["id"] = user.DisplayId,
                ["xp"] = user.Xp,
                ["lvl"] = user.Level,
                ["maxLines"] = user.MaxLines,
                ["maxBetPerLine"] = MaxBetPerLineOf(user.Level),
                ["maxBonus"] = JsonOut.ToInt(Catalog.BonusPotMaxAmount),
                ["level"] = LevelBody(user.Level),
                ["isBuyer"] = user.IsBuyer,
                ["isAdmin"] = user.IsAdmin,
            };
        }

        public static JsonObject LevelInfo(UserAccount user)
        {
            var body = LevelBody(user.Level);
            var element = new JsonObject { ["cmd"] = "GetLevelInfo" };
            foreach (var pair in body.ToList())
            {
                body.Remove(pair.Key);
                element[pair.Key] = pair.Value;
            }
            return element;
        }

        public static JsonObject UserCurrency(UserAccount user)
        {
            return new JsonObject
            {
                ["cmd"] = "GetUserCurrency",
                ["money"] = user.Balance,
                ["currency"] = user.Currency,
                ["rankPoints"] = JsonOut.ToInt(user.RankPoints),
                ["lvl"] = user.Level,
                ["xp"] = user.Xp,
                ["fs"] = user.GiftSpins,
            };
        }

        /// <summary>
        /// LevelInfoObj of a level: "xp" (experience at which the level ends), "prevXp"
        /// (experience at which it starts) and "maxBetStep" (1-based highest bet step).
        /// </summary>
        public static JsonObject LevelInfoOf(int level)
        {
            return new JsonObject
            {
                ["xp"] = Catalog.LevelStartXp(level + 1),
                ["prevXp"] = Catalog.LevelStartXp(level),
                ["maxBetStep"] = Catalog.MaxBetStepOf(level),
            };
        }

        public static int MaxBetPerLineOf(int level)
        {
            return Catalog.BetSteps[Catalog.MaxBetStepOf(level) - 1];
        }

        private static JsonObject LevelBody(int level)
        {
            return new JsonObject
            {
                ["lvl"] = LevelInfoOf(level),
                ["nextLvl"] = LevelInfoOf(level + 1),
            };
        }

        #endregion

        #region Lobby

        /// <summary>
        /// MachineObj keys: "id", "order" (1-based), "name", "type", "active", "shown",
        /// "unlockLvl", "jp", "pjp", "bonusMin", "bonusMax".
        /// </summary>
        public static JsonObject Machines(ServerState state, UserAccount user)
        {
            var machines = new JsonArray();
            for (var i = 0; i < Catalog.MachineIds.Length; i++)
            {
                var id = Catalog.MachineIds[i];
                machines.Add(new JsonObject
                {
                    ["id"] = id,
                    ["order"] = i + 1,
                    ["name"] = Catalog.MachineNames[i],
                    ["type"] = Catalog.MachineNames[i],
                    ["active"] = true,
                    ["shown"] = true,
                    ["unlockLvl"] = Catalog.UnlockLevelOf(id),
                    ["jp"] = state.Jackpots[id],
                    ["pjp"] = PersonalJackpot(state, user, id),
                    ["bonusMin"] = Catalog.BonusMin,
                    ["bonusMax"] = Catalog.BonusMax,
                });
            }
            return new JsonObject
            {
                ["cmd"] = "GetMachines",
                ["machines"] = machines,
                ["fg"] = new JsonObject { ["image_url"] = string.Empty, ["type"] = 0, ["action"] = 0, ["featured"] = false },
                ["bst"] = new JsonArray(Catalog.BetSteps.Select(s => (JsonNode)s).ToArray()),
            };
        }

        public static JsonObject Jackpots(ServerState state, UserAccount user)
        {
            var jackpots = new JsonArray();
            foreach (var id in Catalog.MachineIds)
            {
                jackpots.Add(new JsonObject
                {
                    ["id"] = id,
                    ["jp"] = state.Jackpots[id],
                    ["pjp"] = PersonalJackpot(state, user, id),
                });
            }
            return new JsonObject { ["cmd"] = "GetJackpots", ["jackpots"] = jackpots };
        }

        public static JsonObject PersonalJackpot(ServerState state, UserAccount user, int machineId)
        {
            var reels = new JsonArray();
            foreach (var reel in state.ReelJackpotsOf(user, machineId))
            {
                reels.Add(new JsonObject
                {
                    ["reel"] = reel.Reel,
                    ["reelPot"] = JsonOut.ToInt(reel.Pot),
                    ["reelCount"] = reel.Count,
                    ["reelCountLimit"] = reel.Limit,
                    ["win"] = 0,
                });
            }
            return new JsonObject { ["machine"] = machineId, ["reelJackpots"] = reels };
        }

        public static JsonObject HotSymbols(UserAccount user)
        {
            var machines = new JsonArray();
            foreach (var pair in user.HotSymbols.OrderBy(p => p.Key))
            {
                var hot = pair.Value;
                var sym = new JsonObject { [hot.Symbol] = JsonOut.Float(hot.IconBonus) };
                var newSymbol = new JsonObject();
                if (hot.IsNew)
                {
                    newSymbol[hot.Symbol] = JsonOut.Float(hot.IconBonus);
                }
                machines.Add(new JsonObject
                {
                    ["id"] = pair.Key,
                    ["spinsLeft"] = hot.SpinsLeft,
                    ["pot"] = JsonOut.ToInt(hot.Pot),
                    ["sym"] = sym,
                    ["status"] = hot.SpinsLeft > 0 ? 1 : 2,
                    ["newSymbol"] = newSymbol,
                });
            }
            return new JsonObject { ["cmd"] = "fireSym", ["machines"] = machines };
        }

        #endregion

        #region Bonuses

        /// <summary>
        /// "replenishCoinsTimer" in seconds, as the free coins dialog counts it down.
        /// </summary>
        public static JsonObject InitParams()
        {
            return new JsonObject
            {
                ["cmd"] = "GetInitParams",
                ["bonusIntervalInSec"] = Catalog.HourlyBonusIntervalSec,
                ["collectBonusMinAmount"] = Catalog.BonusPotMinAmount,
                ["replenishCoinsTimer"] = Catalog.ReplenishWindowMs / 1000,
            };
        }

        public static JsonObject BonusPotStatus(UserAccount user)
        {
            return new JsonObject
            {
                ["cmd"] = "GetBonusPotStatus",
                ["amount"] = user.BonusPot,
                ["minAmount"] = Catalog.BonusPotMinAmount,
                ["maxAmount"] = Catalog.BonusPotMaxAmount,
            };
        }

        public static JsonObject PiggyBank(UserAccount user)
        {
            return new JsonObject
            {
                ["cmd"] = "GetPiggyBank",
                ["amount"] = JsonOut.ToInt(user.PiggyBank),
                ["package"] = Catalog.PiggyBankProduct,
                ["price"] = Catalog.PiggyBankPriceCents,
            };
        }

        public static JsonObject HourlyBonus(ServerState state, UserAccount user)
        {
            var left = user.NextHourlyBonusAt - state.Now;
            var ms = left <= TimeSpan.Zero ? 0 : (long)Math.Ceiling(left.TotalMilliseconds);
            return new JsonObject
            {
                ["cmd"] = "GetHourlyBonus",
                ["timeToHourlyBonus"] = JsonOut.ToInt(ms),
                ["amount"] = HourlyBonusAmount(user),
            };
        }

        public static int HourlyBonusAmount(UserAccount user)
        {
            return Catalog.RankHourlyBonus[Catalog.RankOf(user.RankPoints) - 1];
        }

        public static JsonObject ReplenishStatus(ServerState state, UserAccount user)
        {
            RollReplenishWindow(state, user);
            long left = 0;
            if (user.ReplenishCount > 0)
            {
                var ends = user.ReplenishWindowStart.AddMilliseconds(Catalog.ReplenishWindowMs);
                left = Math.Max(0, (long)Math.Ceiling((ends - state.Now).TotalMilliseconds));
            }
            return new JsonObject
            {
                ["cmd"] = "GetReplenishCoinsStatus",
                ["count"] = user.ReplenishCount,
                ["max"] = Catalog.ReplenishMax,
                ["timeLeft"] = left,
            };
        }

        /// <summary>
        /// The replenish tries start over once their window has passed.
        /// </summary>
        public static void RollReplenishWindow(ServerState state, UserAccount user)
        {
            if (user.ReplenishCount > 0 && state.Now >= user.ReplenishWindowStart.AddMilliseconds(Catalog.ReplenishWindowMs))
            {
                user.ReplenishCount = 0;
            }
        }

        #endregion

        #region Ranks

        public static JsonObject RankRewards(int rank, bool withCmd)
        {
            var i = rank - 1;
            var obj = new JsonObject();
            if (withCmd)
            {
                obj["cmd"] = "GetRankRewards";
            }
            obj["rank"] = rank;
            obj["Hourly Bonus"] = Catalog.RankHourlyBonus[i];
            obj["Gift Spin Bet"] = Catalog.RankGiftSpinBet[i];
            obj["Status Point Multiplier"] = JsonOut.Float(Catalog.RankStatusPointMultiplier[i]);
            obj["Coin Package Multiplier"] = JsonOut.Float(Catalog.RankCoinPackageMultiplier[i]);
            return obj;
        }

        #endregion

        #region Messages

        public static JsonObject AdminMessages(UserAccount user)
        {
            var msgs = new JsonArray();
            foreach (var message in user.AdminMessages.Where(m => !m.Delivered))
            {
                msgs.Add(new JsonObject
                {
                    ["title"] = message.Title,
                    ["subTitle"] = message.SubTitle,
                    ["text"] = message.Text,
                    ["imgURL"] = message.ImageUrl ?? string.Empty,
                });
                message.Delivered = true;
            }
            return msgs.Count == 0 ? null : new JsonObject { ["cmd"] = "GetAdminMessages", ["msgs"] = msgs };
        }

        public static JsonObject AdminDeposits(UserAccount user)
        {
            var deposits = new JsonArray();
            foreach (var deposit in user.AdminDeposits.Where(d => !d.Collected))
            {
                deposits.Add(new JsonObject
                {
                    ["id"] = deposit.Id,
                    ["amount"] = JsonOut.ToInt(deposit.Amount),
                    ["msg"] = deposit.Message,
                });
            }
            return deposits.Count == 0 ? null : new JsonObject { ["cmd"] = "GetAdminDeposits", ["deposits"] = deposits };
        }

        public static JsonObject PurchaseBonuses(UserAccount user)
        {
            var bonuses = new JsonArray();
            foreach (var pair in user.PurchaseBonuses)
            {
                bonuses.Add(new JsonObject { ["transactionId"] = pair.Key, ["coins"] = JsonOut.ToInt(pair.Value) });
            }
            return bonuses.Count == 0 ? null : new JsonObject { ["cmd"] = "GetPurchaseBonus", ["purchaseBonuses"] = bonuses };
        }

        #endregion
    }
}
