// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Play: the spin, the jackpots and the hot symbols. A spin takes lines × bet from the balance
    /// (nothing while the user holds gift spins: it uses one), pays what the reels show, adds the
    /// bet as experience and levels up; the reply carries the new currency (but after a jackpot or a
    /// level-up) and, as they happen, the level bonus (CheckLevelBonus with the new GetLevelInfo) and
    /// the hot-symbol state (fireSym). Cheats count for admins only.
    /// </summary>
    public sealed class PlayCommands : CommandSet
    {
        private readonly SlotEngine _engine;

        public PlayCommands(GameServerHost host) : base(host)
        {
            _engine = new SlotEngine(host.State);
        }

        public override void Register(IDictionary<string, Func<ServerRequest, ServerReply>> commands)
        {
            commands["spin"] = Spin;
            commands["GetJackpots"] = GetJackpots;
            commands["CollectFireBonus"] = CollectFireBonus;
        }

        private ServerReply Spin(ServerRequest request)
        {
            const string cmd = "spin";
            var user = FindUser(request);
            if (user == null)
            {
                return UnknownUser(cmd);
            }
            int lines;
            long bet;
            int machine;
            if (!request.TryGetInt("lines", out lines) || lines < 1 || lines > Catalog.MaxLines)
            {
                return ServerReply.CommandError(cmd, "bad lines");
            }
            if (!request.TryGetLong("bet", out bet) || bet < 1 || bet > long.MaxValue / Catalog.MaxLines)
            {
                return ServerReply.CommandError(cmd, "bad bet");
            }
            if (!request.TryGetInt("machine", out machine) || !Catalog.IsMachine(machine))
            {
                return ServerReply.CommandError(cmd, "bad machine");
            }
            if (user.Level < Catalog.UnlockLevelOf(machine))
            {
                return ServerReply.CommandError(cmd, "machine locked");
            }

            var totalBet = lines * bet;
            var isGiftSpin = user.GiftSpins > 0;
            if (!isGiftSpin && totalBet > user.Balance)
            {
                return ServerReply.CommandError(cmd, "insufficient balance");
            }
            if (isGiftSpin)
            {
                user.GiftSpins--;
            }
            else
            {
                user.Balance -= totalBet;
            }

            // The client sends a cheat only from the admin panel, which only admins see.
            var cheat = user.IsAdmin ? request.Get("cheat") : null;
            var outcome = _engine.Spin(user, machine, lines, bet, cheat);
            Credit(user, outcome.TotalWon + outcome.FreeSpinsWon + outcome.BonusLevel);

            // Piggy bank: 2% of every bet.
            var piggyDelta = Math.Max(1, totalBet / 50);
            user.PiggyBank += piggyDelta;
            outcome.Element["pgd"] = JsonOut.ToInt(piggyDelta);
            outcome.Element["pgt"] = JsonOut.ToInt(user.PiggyBank);

            // Member bonus pot: 5% of every bet, up to its maximum.
            user.BonusPot = Math.Min(Catalog.BonusPotMaxAmount, user.BonusPot + totalBet / 20);

            // Rank points: one per hundred coins bet, times the rank's multiplier.
            var rank = Catalog.RankOf(user.RankPoints);
            user.RankPoints += (long)Math.Max(1, Math.Floor(totalBet / 100.0 * Catalog.RankStatusPointMultiplier[rank - 1]));

            var hotSymbols = UpdateHotSymbols(user, machine, totalBet, outcome);

            // Experience: the total bet, as the client counts it.
            user.Xp += totalBet;
            if (SlotEngine.IsLevelUpCheat(cheat))
            {
                user.Xp = Math.Max(user.Xp, Catalog.LevelStartXp(user.Level + 1));
            }
            var levelBonus = LevelUp(user);

            // The client counts a spin itself (the bet at its start, the win and the experience at
            // its end, the level's money prize after the level-up dialogs) and takes the currency
            // at its next sync. A jackpot's dialog and a level-up's Play Now sync before that
            // count, so those spins carry none.
            var reply = Elements(
                outcome.Element,
                outcome.Jackpot || levelBonus != null ? null : ReplyElements.UserCurrency(user),
                levelBonus,
                levelBonus != null ? ReplyElements.LevelInfo(user) : null,
                hotSymbols);
            foreach (var hot in user.HotSymbols.Values)
            {
                hot.IsNew = false;
            }
            return reply;
        }

        /// <summary>
        /// Raises the level while the experience reaches the next one; each level pays its money
        /// prize. Returns the CheckLevelBonus element, or null when the level did not change.
        /// </summary>
        private JsonObject LevelUp(UserAccount user)
        {
            long money = 0;
            var startLevel = user.Level;
            while (user.Xp >= Catalog.LevelStartXp(user.Level + 1))
            {
                user.Level++;
                money += Catalog.LevelUpMoneyOf(user.Level);
            }
            if (user.Level == startLevel)
            {
                return null;
            }
            Credit(user, money);
            var prizes = new JsonArray
            {
                new JsonObject { ["pt"] = "Money", ["v"] = money },
                new JsonObject { ["pt"] = "BetPerLine", ["v"] = ReplyElements.MaxBetPerLineOf(user.Level) },
                new JsonObject { ["pt"] = "Lines", ["v"] = user.MaxLines },
            };
            return new JsonObject { ["cmd"] = "CheckLevelBonus", ["level"] = user.Level, ["prizes"] = prizes };
        }

        /// <summary>
        /// A running hot symbol counts down and adds its icon bonus for each visible copy; a line
        /// of five (not wilds) on a machine without one makes its symbol hot. Returns the fireSym
        /// element while the user has any, else null.
        /// </summary>
        private JsonObject UpdateHotSymbols(UserAccount user, int machine, long totalBet, SpinOutcome outcome)
        {
            var iconBonus = (long)Math.Ceiling(0.1 * totalBet);
            HotSymbolState hot;
            if (user.HotSymbols.TryGetValue(machine, out hot))
            {
                if (hot.SpinsLeft > 0)
                {
                    hot.SpinsLeft--;
                    hot.IconBonus = iconBonus;
                    hot.Pot += outcome.Symbols.Count(s => s == hot.Symbol) * iconBonus;
                }
            }
            else
            {
                var five = outcome.Lines.FirstOrDefault(l => l.Streak == Catalog.Reels && l.Symbol != Catalog.Wild);
                if (five != null)
                {
                    user.HotSymbols[machine] = new HotSymbolState
                    {
                        Symbol = five.Symbol,
                        SpinsLeft = Catalog.HotSymbolSpins,
                        Pot = 0,
                        IconBonus = iconBonus,
                        IsNew = true,
                    };
                }
            }
            return user.HotSymbols.Count > 0 ? ReplyElements.HotSymbols(user) : null;
        }

        private ServerReply GetJackpots(ServerRequest request)
        {
            var user = FindUser(request);
            if (user == null)
            {
                return UnknownUser("GetJackpots");
            }
            return ServerReply.Json(ReplyElements.Jackpots(State, user));
        }

        /// <summary>
        /// Pays a hot symbol's pot once its spins have run out, and ends it.
        /// </summary>
        private ServerReply CollectFireBonus(ServerRequest request)
        {
            const string cmd = "CollectFireBonus";
            var user = FindUser(request);
            if (user == null)
            {
                return UnknownUser(cmd);
            }
            int machine;
            if (!request.TryGetInt("machine", out machine))
            {
                return ServerReply.CommandError(cmd, "bad machine");
            }
            HotSymbolState hot;
            if (!user.HotSymbols.TryGetValue(machine, out hot) || hot.SpinsLeft > 0)
            {
                return ServerReply.CommandError(cmd, "nothing to collect");
            }
            user.HotSymbols.Remove(machine);
            Credit(user, hot.Pot);
            var reply = Element(cmd);
            reply["machine"] = machine;
            reply["bonus"] = JsonOut.ToInt(hot.Pot);
            return Elements(reply, ReplyElements.UserCurrency(user));
        }
    }
}
