// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Draws the symbols of a spin and pays them: line wins from the pay table (S1 wild), the
    /// machine's progressive jackpot on five wilds, personal reel jackpots filled by S4, free
    /// spins on three or more S2 and a bonus level on three or more S3. Each result names the cells
    /// whose tiles break where they fall ("exploded"). The admin panel's cheat values force a
    /// layout:
    /// "0" jackpot (wilds across line 1), "1" big win (H1 everywhere), "2" free spins,
    /// "3" bonus level, "4" no win, "5" small win (three L1 on line 1), "6" five H2 on line 1
    /// (starts a hot symbol), "7" the XP for the next level, "8" every personal jackpot,
    /// "99" jackpot and every personal jackpot. Any other value draws normally.
    /// </summary>
    public sealed class SlotEngine
    {
        /// <summary>
        /// A layout that pays nothing on any line: reels 1 and 2 share no symbol and hold no wild.
        /// </summary>
        private static readonly string[] DeadLayout =
        {
            "H1", "H2", "H3",
            "L1", "L2", "L3",
            "H4", "H5", "L4",
            "L5", "H3", "H1",
            "L2", "H4", "L3",
        };

        private readonly ServerState _state;

        public SlotEngine(ServerState state)
        {
            _state = state;
        }

        /// <summary>
        /// Cheat values that mean "grant the experience of the next level" rather than a layout.
        /// </summary>
        public static bool IsLevelUpCheat(string cheat)
        {
            return cheat == "7";
        }

        public SpinOutcome Spin(UserAccount user, int machineId, int lines, long bet, string cheat)
        {
            var totalBet = lines * bet;
            var symbols = CheatLayout(cheat) ?? Draw(Catalog.Weights);
            var lineWins = EvaluateLines(symbols, lines, bet);
            var totalWon = lineWins.Sum(l => l.Amount);

            // Progressive jackpot: 1% of every bet goes into the pot; five wilds on a line win it.
            long jackpot;
            _state.Jackpots.TryGetValue(machineId, out jackpot);
            jackpot += Math.Max(1, totalBet / 100);
            var isJackpot = lineWins.Any(l => l.Symbol == Catalog.Wild && l.Streak == Catalog.Reels);
            if (isJackpot)
            {
                totalWon += jackpot;
                jackpot = ServerState.JackpotSeedOf(machineId);
            }
            _state.Jackpots[machineId] = jackpot;

            // Personal jackpots: S4 on reels 1..3 fill their counters.
            var reels = _state.ReelJackpotsOf(user, machineId);
            if (cheat == "8" || cheat == "99")
            {
                foreach (var reel in reels)
                {
                    reel.Count = reel.Limit - 1;
                }
            }
            var reelJson = new JsonArray();
            var isPersonalJackpot = false;
            for (var i = 0; i < reels.Length; i++)
            {
                var reel = reels[i];
                reel.Pot += Math.Max(1, totalBet / 200);
                long win = 0;
                reel.Count += CountOnReel(symbols, i, Catalog.Diamond);
                if (reel.Count >= reel.Limit)
                {
                    win = reel.Pot;
                    totalWon += win;
                    isPersonalJackpot = true;
                    reel.Pot = Catalog.ReelPotSeed * (i + 1);
                    reel.Count = 0;
                }
                reelJson.Add(new JsonObject
                {
                    ["reel"] = reel.Reel,
                    ["reelPot"] = JsonOut.ToInt(reel.Pot),
                    ["reelCount"] = reel.Count,
                    ["reelCountLimit"] = reel.Limit,
                    ["win"] = JsonOut.ToInt(win),
                });
            }

            // Free spins: drawn now, replayed by the client without asking the server. Where the
            // tiles fall, each is the one before with its broken tiles refilled.
            var freeSpins = new JsonArray();
            long freeSpinsWon = 0;
            var freeSpinCount = Catalog.FreeSpinsFor(symbols.Count(s => s == Catalog.FreeSpinsScatter));
            var exploded = Exploded(symbols, lineWins);
            var previous = symbols;
            var previousExploded = exploded;
            for (var i = 0; i < freeSpinCount; i++)
            {
                var freeSymbols = machineId == Catalog.FallingTilesMachineId
                    ? Refill(previous, previousExploded, Catalog.FreeSpinWeights)
                    : Draw(Catalog.FreeSpinWeights);
                var freeWins = EvaluateLines(freeSymbols, lines, bet);
                var freeWon = freeWins.Sum(l => l.Amount);
                freeSpinsWon += freeWon;
                previous = freeSymbols;
                previousExploded = Exploded(freeSymbols, freeWins);
                freeSpins.Add(ResultJson(null, freeSymbols, freeWins, previousExploded, freeWon, false, 0, 0, jackpot, totalBet));
            }

            // Bonus level: the prize is decided here, in bet multiples between the machine's
            // bonus limits; the client only spreads it over the picks.
            long bonusLevel = 0;
            if (symbols.Count(s => s == Catalog.BonusScatter) >= 3)
            {
                bonusLevel = totalBet * _state.Random.Next(Catalog.BonusMin, Catalog.BonusMax + 1);
            }

            var element = ResultJson("spin", symbols, lineWins, exploded, totalWon, isJackpot, bonusLevel, freeSpinsWon, jackpot, totalBet);
            element["freeSpinsResults"] = freeSpins;
            element["pjp"] = new JsonObject { ["machine"] = machineId, ["reelJackpots"] = reelJson };

            return new SpinOutcome
            {
                Element = element,
                Symbols = symbols,
                Lines = lineWins,
                TotalWon = totalWon,
                FreeSpinsWon = freeSpinsWon,
                BonusLevel = bonusLevel,
                Jackpot = isJackpot || isPersonalJackpot,
            };
        }

        /// <summary>
        /// Pays lines 1..lines: the symbol of the first non-wild cell from the left, matched
        /// (or stood in for by S1) on consecutive reels; three or more pay. Scatters and S4 end a
        /// line. A line of wilds alone counts as S1.
        /// </summary>
        public static List<LineWin> EvaluateLines(string[] symbols, int lines, long bet)
        {
            var result = new List<LineWin>();
            for (var lineNumber = 1; lineNumber <= lines && lineNumber <= Catalog.MaxLines; lineNumber++)
            {
                var rows = Catalog.LineRows[lineNumber - 1];
                string target = null;
                var streak = 0;
                for (var reel = 0; reel < Catalog.Reels; reel++)
                {
                    var symbol = symbols[reel * Catalog.Rows + rows[reel]];
                    if (symbol == Catalog.Wild)
                    {
                        streak++;
                        continue;
                    }
                    if (!Catalog.PayTable.ContainsKey(symbol))
                    {
                        break;
                    }
                    if (target == null)
                    {
                        target = symbol;
                        streak++;
                    }
                    else if (symbol == target)
                    {
                        streak++;
                    }
                    else
                    {
                        break;
                    }
                }
                if (target == null)
                {
                    target = Catalog.Wild;
                }
                if (streak >= 3)
                {
                    result.Add(new LineWin
                    {
                        LineNumber = lineNumber,
                        Streak = streak,
                        Symbol = target,
                        Amount = Catalog.PayTable[target][streak - 3] * bet,
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// The forced layout of a cheat value, or null when the value forces none.
        /// </summary>
        public static string[] CheatLayout(string cheat)
        {
            if (string.IsNullOrEmpty(cheat))
            {
                return null;
            }
            var layout = (string[])DeadLayout.Clone();
            switch (cheat)
            {
                case "0":
                    SetRow(layout, 1, Catalog.Wild);
                    return layout;
                case "1":
                    for (var i = 0; i < layout.Length; i++)
                    {
                        layout[i] = "H1";
                    }
                    return layout;
                case "2":
                    layout[0 * Catalog.Rows + 0] = Catalog.FreeSpinsScatter;
                    layout[2 * Catalog.Rows + 0] = Catalog.FreeSpinsScatter;
                    layout[4 * Catalog.Rows + 0] = Catalog.FreeSpinsScatter;
                    return layout;
                case "3":
                    layout[0 * Catalog.Rows + 2] = Catalog.BonusScatter;
                    layout[2 * Catalog.Rows + 2] = Catalog.BonusScatter;
                    layout[4 * Catalog.Rows + 2] = Catalog.BonusScatter;
                    return layout;
                case "4":
                    return layout;
                case "5":
                    layout[0 * Catalog.Rows + 1] = "L1";
                    layout[1 * Catalog.Rows + 1] = "L1";
                    layout[2 * Catalog.Rows + 1] = "L1";
                    return layout;
                case "6":
                    SetRow(layout, 1, "H2");
                    return layout;
                case "8":
                    for (var reel = 0; reel < Catalog.ReelJackpotCount; reel++)
                    {
                        layout[reel * Catalog.Rows + 0] = Catalog.Diamond;
                    }
                    return layout;
                case "99":
                    SetRow(layout, 1, Catalog.Wild);
                    for (var reel = 0; reel < Catalog.ReelJackpotCount; reel++)
                    {
                        layout[reel * Catalog.Rows + 0] = Catalog.Diamond;
                    }
                    return layout;
                default:
                    return null;
            }
        }

        private string[] Draw(int[] weights)
        {
            var symbols = new string[Catalog.Cells];
            for (var cell = 0; cell < symbols.Length; cell++)
            {
                symbols[cell] = DrawSymbol(weights);
            }
            return symbols;
        }

        private string DrawSymbol(int[] weights)
        {
            var pick = _state.Random.Next(weights.Sum());
            var index = 0;
            while (pick >= weights[index])
            {
                pick -= weights[index];
                index++;
            }
            return Catalog.Symbols[index];
        }

        /// <summary>
        /// The next layout where the tiles fall (GoldenDynastyReel.OnChinaBreakLines): on each
        /// reel the broken tiles go, the others fall to the bottom in their order, and new tiles
        /// drawn from the weights fill the top.
        /// </summary>
        private string[] Refill(string[] symbols, int[] exploded, int[] weights)
        {
            var next = new string[Catalog.Cells];
            for (var reel = 0; reel < Catalog.Reels; reel++)
            {
                var first = reel * Catalog.Rows;
                var kept = Enumerable.Range(first, Catalog.Rows).Where(cell => !exploded.Contains(cell)).Select(cell => symbols[cell]).ToList();
                var fresh = Catalog.Rows - kept.Count;
                for (var row = 0; row < Catalog.Rows; row++)
                {
                    next[first + row] = row < fresh ? DrawSymbol(weights) : kept[row - fresh];
                }
            }
            return next;
        }

        /// <summary>
        /// The cells whose tiles break, by cell index ("exploded"): those of the winning lines, and
        /// the scatters where three or more paid free spins or a bonus level.
        /// </summary>
        private static int[] Exploded(string[] symbols, List<LineWin> lineWins)
        {
            var cells = new SortedSet<int>();
            foreach (var line in lineWins)
            {
                for (var reel = 0; reel < line.Streak; reel++)
                {
                    cells.Add(reel * Catalog.Rows + Catalog.LineRows[line.LineNumber - 1][reel]);
                }
            }
            foreach (var scatter in new[] { Catalog.FreeSpinsScatter, Catalog.BonusScatter })
            {
                if (symbols.Count(s => s == scatter) >= 3)
                {
                    cells.UnionWith(Enumerable.Range(0, symbols.Length).Where(cell => symbols[cell] == scatter));
                }
            }
            return cells.ToArray();
        }

        private static JsonObject ResultJson(string cmd, string[] symbols, List<LineWin> lineWins, int[] exploded, long totalWon, bool isJackpot, long bonusLevel, long freeSpinsWon, long jackpot, long totalBet)
        {
            var lines = new JsonArray();
            foreach (var line in lineWins)
            {
                lines.Add(new JsonObject
                {
                    ["lineNumber"] = line.LineNumber,
                    ["streak"] = line.Streak,
                    ["symbolStreak"] = line.Symbol,
                });
            }
            var result = new JsonObject();
            if (cmd != null)
            {
                result["cmd"] = cmd;
            }
            result["totalWon"] = totalWon;
            result["jackPot"] = isJackpot;
            result["bonusLevel"] = JsonOut.ToInt(bonusLevel);
            result["freeSpinsWon"] = freeSpinsWon;
            result["listSymbols"] = JsonOut.Strings(symbols);
            result["lines"] = lines;
            result["freeSpinsResults"] = new JsonArray();
            result["exploded"] = new JsonArray(exploded.Select(cell => (JsonNode)cell).ToArray());
            result["jp"] = jackpot;
            result["wc"] = WinClass(totalWon, totalBet);
            result["pgd"] = 0;
            result["pgt"] = 0;
            return result;
        }

        /// <summary>
        /// 0 no win, 1 under 5 × the bet, 2 under 15 × the bet, 3 above.
        /// </summary>
        private static int WinClass(long won, long totalBet)
        {
            if (won <= 0) return 0;
            if (won < 5 * totalBet) return 1;
            if (won < 15 * totalBet) return 2;
            return 3;
        }

        private static int CountOnReel(string[] symbols, int reel, string symbol)
        {
            var count = 0;
            for (var row = 0; row < Catalog.Rows; row++)
            {
                if (symbols[reel * Catalog.Rows + row] == symbol)
                {
                    count++;
                }
            }
            return count;
        }

        private static void SetRow(string[] layout, int row, string symbol)
        {
            for (var reel = 0; reel < Catalog.Reels; reel++)
            {
                layout[reel * Catalog.Rows + row] = symbol;
            }
        }
    }
}
