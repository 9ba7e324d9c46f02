// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// The server's fixed tables: symbols, pay lines, pay table, bet steps, levels, ranks, store
    /// packages and coupons. Everything a reply computes starts from these and the state.
    /// </summary>
    public static class Catalog
    {
        #region Reels

        public const int Reels = 5;
        public const int Rows = 3;
        public const int Cells = Reels * Rows;

        /// <summary>
        /// Symbol names as the client's IconsNames enum has them. S1 is wild, S2 the free-spins
        /// scatter, S3 the bonus scatter, S4 the diamond that fills the personal jackpots.
        /// </summary>
        public static readonly string[] Symbols = { "H1", "H2", "H3", "H4", "H5", "L1", "L2", "L3", "L4", "L5", "S1", "S2", "S3", "S4" };

        public const string Wild = "S1";
        public const string FreeSpinsScatter = "S2";
        public const string BonusScatter = "S3";
        public const string Diamond = "S4";

        /// <summary>
        /// Draw weight of each symbol in Symbols order, per cell.
        /// </summary>
        public static readonly int[] Weights = { 2, 3, 4, 5, 6, 8, 9, 10, 11, 12, 2, 2, 2, 1 };

        /// <summary>
        /// Free spins draw from the same weights without S2, S3 and S4.
        /// </summary>
        public static readonly int[] FreeSpinWeights = { 2, 3, 4, 5, 6, 8, 9, 10, 11, 12, 2, 0, 0, 0 };

        /// <summary>
        /// The 20 pay lines, line number n at index n-1: the row (0 top, 2 bottom) on each reel.
        /// The cell index the client uses is reel * 3 + row.
        /// </summary>
        public static readonly int[][] LineRows =
        {
            new[] { 1, 1, 1, 1, 1 },
            new[] { 0, 0, 0, 0, 0 },
            new[] { 2, 2, 2, 2, 2 },
            new[] { 0, 1, 2, 1, 0 },
            new[] { 2, 1, 0, 1, 2 },
            new[] { 0, 0, 1, 2, 2 },
            new[] { 2, 2, 1, 0, 0 },
            new[] { 1, 0, 0, 0, 1 },
            new[] { 1, 2, 2, 2, 1 },
            new[] { 1, 0, 1, 2, 1 },
            new[] { 1, 2, 1, 0, 1 },
            new[] { 0, 1, 0, 1, 0 },
            new[] { 2, 1, 2, 1, 2 },
            new[] { 0, 1, 1, 1, 0 },
            new[] { 2, 1, 1, 1, 2 },
            new[] { 1, 1, 0, 1, 1 },
            new[] { 1, 1, 2, 1, 1 },
            new[] { 0, 0, 2, 0, 0 },
            new[] { 2, 2, 0, 2, 2 },
            new[] { 0, 2, 0, 2, 0 },
        };

        public static int MaxLines => LineRows.Length;

        /// <summary>
        /// Pay per line bet for 3, 4 and 5 in a row. A line of wilds alone pays as H1.
        /// </summary>
        public static readonly IDictionary<string, long[]> PayTable = new Dictionary<string, long[]>
        {
            { "H1", new long[] { 50, 200, 1000 } },
            { "H2", new long[] { 40, 150, 500 } },
            { "H3", new long[] { 30, 100, 300 } },
            { "H4", new long[] { 20, 75, 200 } },
            { "H5", new long[] { 15, 50, 150 } },
            { "L1", new long[] { 10, 25, 100 } },
            { "L2", new long[] { 8, 20, 80 } },
            { "L3", new long[] { 5, 15, 60 } },
            { "L4", new long[] { 5, 10, 50 } },
            { "L5", new long[] { 3, 10, 40 } },
            { "S1", new long[] { 50, 200, 1000 } },
        };

        /// <summary>
        /// Free spins for 3, 4 and 5 or more S2 anywhere.
        /// </summary>
        public static int FreeSpinsFor(int scatters)
        {
            if (scatters >= 5) return 20;
            if (scatters == 4) return 15;
            if (scatters == 3) return 10;
            return 0;
        }

        #endregion

        #region Machines

        /// <summary>
        /// The server's machines in lobby order (order n is MachineIds[n - 1]): the machines the
        /// client's app config lists (SlotServerId), named as its InternalName. After the four
        /// machines of their own come the machines on the base slot machine, one for each bonus
        /// level scene that none of the four leads to.
        /// </summary>
        public static readonly int[] MachineIds = { 1, 2, 3, 18, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 19, 20, 21, 22, 23 };
        public static readonly string[] MachineNames =
        {
            "MedievalCrown", "PiratesJackpot", "GoldenDynasty", "DiamondRush",
            "Amazon", "Atlantis", "Brains", "Christmas", "Dreamland", "Farm", "Fifties", "FrostyReels", "GameOfChamps",
            "Grimm", "HeavenAndHell", "JewelOfTheNile", "Patricks", "RockHero", "ScrapyardJungle", "SherwoodCats",
            "SwordsOfGlory", "TheSlotfather", "Vikings",
        };

        /// <summary>
        /// The machine that a level-up to level 2 unlocks.
        /// </summary>
        public const int LevelTwoMachineId = 4;

        /// <summary>
        /// The machine whose tiles fall (GoldenDynasty): a win's tiles break and new ones fall in
        /// their place, so each of its free spins is drawn from the one before.
        /// </summary>
        public const int FallingTilesMachineId = 3;

        public static bool IsMachine(int machineId)
        {
            return Array.IndexOf(MachineIds, machineId) >= 0;
        }

        /// <summary>
        /// Bet steps ("bst"); the client's bet is step value × the machine's base bet.
        /// </summary>
        public static readonly int[] BetSteps = { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 };

        public const int BonusMin = 5;
        public const int BonusMax = 50;

        public const long JackpotSeedBase = 500000;
        public const int ReelJackpotCount = 3;
        public const int ReelCountLimit = 10;
        public const long ReelPotSeed = 20000;

        /// <summary>
        /// Every machine is open from level 1 but LevelTwoMachineId, which opens at level 2.
        /// </summary>
        public static int UnlockLevelOf(int machineId)
        {
            return machineId == LevelTwoMachineId ? 2 : 1;
        }

        #endregion

        #region Levels

        /// <summary>
        /// Experience at which a level starts: 1000 × n × (n − 1) (level 2 at 2000, 3 at 6000).
        /// </summary>
        public static long LevelStartXp(int level)
        {
            return 1000L * level * (level - 1);
        }

        /// <summary>
        /// 1-based highest bet step the level allows.
        /// </summary>
        public static int MaxBetStepOf(int level)
        {
            return Math.Min(BetSteps.Length, 3 + level / 2);
        }

        public static long LevelUpMoneyOf(int level)
        {
            return 1000L * level;
        }

        #endregion

        #region Ranks

        /// <summary>
        /// Rank points needed for ranks 1..5.
        /// </summary>
        public static readonly int[] RankLadder = { 0, 100, 500, 2000, 10000 };

        public static readonly int[] RankHourlyBonus = { 1000, 1500, 2000, 3000, 5000 };
        public static readonly int[] RankGiftSpinBet = { 1, 2, 5, 10, 20 };
        public static readonly double[] RankStatusPointMultiplier = { 1.0, 1.1, 1.25, 1.5, 2.0 };
        public static readonly double[] RankCoinPackageMultiplier = { 1.0, 1.05, 1.1, 1.2, 1.3 };

        public static int RankOf(long points)
        {
            var rank = 1;
            for (var i = 0; i < RankLadder.Length; i++)
            {
                if (points >= RankLadder[i])
                {
                    rank = i + 1;
                }
            }
            return rank;
        }

        #endregion

        #region Bonuses

        public const int HourlyBonusIntervalSec = 3600;
        public const long BonusPotMinAmount = 5000;
        public const long BonusPotMaxAmount = 100000;
        public const int ReplenishMax = 3;
        public const long ReplenishWindowMs = 4L * 3600 * 1000;
        public const int ReplenishCoins = 5000;
        public const int CoinsPerInvitedFriend = 2500;
        public const int InvitableFriendCount = 10;
        public const long GiftCoins = 1000;
        public const int GiftSpins = 1;
        public const int HotSymbolSpins = 20;
        public const long PiggyBankSeed = 5000;
        public const int PurchaseBonusPercent = 10;

        #endregion

        #region Club friends

        /// <summary>
        /// The network that the client's app config names for Facebook sign-ins ("n" of Auth).
        /// </summary>
        public const string FacebookNetwork = "1";

        /// <summary>
        /// A Facebook player's club friends: friends of the Facebook stand-in's test user
        /// (stubs/Facebook/friends.json) who play too, by Facebook id and name.
        /// </summary>
        public static readonly string[] ClubFriendIds = { "100000000000002", "100000000000003", "100000000000004", "100000000000005" };
        public static readonly string[] ClubFriendNames = { "Adam Testfriend", "Bella Testfriend", "Carl Testfriend", "Dana Testfriend" };

        #endregion

        #region Store

        /// <summary>
        /// A store product: market id, price in dollars, coins.
        /// </summary>
        public sealed class Package
        {
            public Package(string marketId, double price, long coins, double oldPrice = 0)
            {
                MarketId = marketId;
                Price = price;
                Coins = coins;
                OldPrice = oldPrice;
            }

            public string MarketId { get; }
            public double Price { get; }
            public double OldPrice { get; }
            public long Coins { get; }
        }

        public static readonly Package[] RegularPackages =
        {
            new Package("coins_1", 1.99, 20000),
            new Package("coins_2", 4.99, 60000),
            new Package("coins_3", 9.99, 130000),
            new Package("coins_4", 19.99, 300000),
            new Package("coins_5", 49.99, 900000),
        };

        public static readonly Package[] SpecialPackages =
        {
            new Package("special_1", 2.99, 80000, 5.99),
        };

        /// <summary>
        /// The piggy bank's product: buying it pays out the piggy bank's amount.
        /// </summary>
        public const string PiggyBankProduct = "piggybank_1";
        public const int PiggyBankPriceCents = 499;

        public static Package FindPackage(string marketId)
        {
            foreach (var p in RegularPackages)
            {
                if (p.MarketId == marketId) return p;
            }
            foreach (var p in SpecialPackages)
            {
                if (p.MarketId == marketId) return p;
            }
            return null;
        }

        #endregion

        #region Coupons

        /// <summary>
        /// A coupon ("promotion"): type 1 coins, 2 gift spins (the SocialRequestType values).
        /// </summary>
        public sealed class Coupon
        {
            public Coupon(string pid, string name, int amount, int type, bool expired)
            {
                Pid = pid;
                Name = name;
                Amount = amount;
                Type = type;
                Expired = expired;
            }

            public string Pid { get; }
            public string Name { get; }
            public int Amount { get; }
            public int Type { get; }
            public bool Expired { get; }
        }

        public static readonly Coupon[] Coupons =
        {
            new Coupon("COINS1000", "1,000 free coins", 1000, 1, false),
            new Coupon("SPINS5", "5 gift spins", 5, 2, false),
            new Coupon("OLD2015", "Expired coins", 1000, 1, true),
        };

        #endregion
    }
}
