// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;

namespace GameServer
{
    /// <summary>
    /// Everything the server remembers, in memory: users, machine jackpots, verified purchases,
    /// receipts the store stand-in was paid for, and what the client reported. Callers hold
    /// <see cref="Sync"/> while they read or change it.
    /// </summary>
    public sealed class ServerState
    {
        private TimeSpan _clockOffset;
        private int _nextCid = 100001;
        private int _nextTransaction = 1;
        private int _nextGift = 1;
        private int _nextDeposit = 1;

        public ServerState(int? seed)
        {
            Random = seed.HasValue ? new Random(seed.Value) : new Random();
            foreach (var id in Catalog.MachineIds)
            {
                Jackpots[id] = JackpotSeedOf(id);
            }
        }

        public object Sync { get; } = new object();

        public Random Random { get; }

        /// <summary>
        /// The server's clock: the real UTC time moved on by <see cref="AdvanceClock"/>.
        /// </summary>
        public DateTime Now => DateTime.UtcNow + _clockOffset;

        public void AdvanceClock(TimeSpan by)
        {
            _clockOffset += by;
        }

        #region Users

        public Dictionary<string, UserAccount> UsersByCid { get; } = new Dictionary<string, UserAccount>();

        /// <summary>
        /// "network:id" of each sign-in identity (guest or Facebook) to the cid it belongs to.
        /// </summary>
        public Dictionary<string, string> CidByIdentity { get; } = new Dictionary<string, string>();

        public UserAccount FindUser(string cid)
        {
            if (string.IsNullOrEmpty(cid))
            {
                return null;
            }
            UserAccount user;
            return UsersByCid.TryGetValue(cid, out user) ? user : null;
        }

        public UserAccount FindByIdentity(string identity)
        {
            string cid;
            return CidByIdentity.TryGetValue(identity, out cid) ? FindUser(cid) : null;
        }

        public UserAccount CreateUser(string network, string networkId, GameServerOptions options)
        {
            var cid = (_nextCid++).ToString(CultureInfo.InvariantCulture);
            var user = new UserAccount(cid, network, networkId)
            {
                FullName = "Player " + cid,
                IsNewPlayer = true,
                IsAdmin = options.AdminUsers,
                Balance = options.StartBalance,
                NextHourlyBonusAt = Now,
                PiggyBank = Catalog.PiggyBankSeed,
            };
            UsersByCid[cid] = user;
            CidByIdentity[network + ":" + networkId] = cid;
            return user;
        }

        /// <summary>
        /// Puts a user back to a new player's values, keeping the identity.
        /// </summary>
        public void ResetUser(UserAccount user, GameServerOptions options)
        {
            user.Balance = options.StartBalance;
            user.Currency = 0;
            user.RankPoints = 0;
            user.LastReportedRank = 1;
            user.GiftSpins = 0;
            user.Xp = 0;
            user.Level = 1;
            user.IsBuyer = false;
            user.NextHourlyBonusAt = Now;
            user.BonusPot = 0;
            user.PiggyBank = Catalog.PiggyBankSeed;
            user.ReplenishCount = 0;
            user.HotSymbols.Clear();
            user.ReelJackpots.Clear();
            user.PurchaseBonuses.Clear();
        }

        public string NewSignature()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        #endregion

        #region Machines

        /// <summary>
        /// Progressive jackpot of each machine (shared by all users).
        /// </summary>
        public Dictionary<int, long> Jackpots { get; } = new Dictionary<int, long>();

        public static long JackpotSeedOf(int machineId)
        {
            return Catalog.JackpotSeedBase + machineId * 10000L;
        }

        public ReelJackpotState[] ReelJackpotsOf(UserAccount user, int machineId)
        {
            ReelJackpotState[] reels;
            if (!user.ReelJackpots.TryGetValue(machineId, out reels))
            {
                reels = new ReelJackpotState[Catalog.ReelJackpotCount];
                for (var i = 0; i < reels.Length; i++)
                {
                    reels[i] = new ReelJackpotState { Reel = i + 1, Pot = Catalog.ReelPotSeed * (i + 1), Count = 0, Limit = Catalog.ReelCountLimit };
                }
                user.ReelJackpots[machineId] = reels;
            }
            return reels;
        }

        #endregion

        #region Purchases

        /// <summary>
        /// Receipts the store stand-in was paid for (set only by a test), with their product id.
        /// </summary>
        public Dictionary<string, string> PaidReceipts { get; } = new Dictionary<string, string>();

        public Dictionary<string, PurchaseRecord> PurchasesByTransaction { get; } = new Dictionary<string, PurchaseRecord>();

        public Dictionary<string, PurchaseRecord> PurchasesByReceipt { get; } = new Dictionary<string, PurchaseRecord>();

        public string NewTransactionId()
        {
            return "GPA." + (_nextTransaction++).ToString("D4", CultureInfo.InvariantCulture);
        }

        #endregion

        #region Ids

        public string NewGiftId()
        {
            return "req_" + (_nextGift++).ToString(CultureInfo.InvariantCulture);
        }

        public int NewDepositId()
        {
            return _nextDeposit++;
        }

        #endregion

        #region Records

        public List<string> ReceivedCommands { get; } = new List<string>();

        public List<RecordedEntry> UserLogs { get; } = new List<RecordedEntry>();

        public List<RecordedEntry> ClientErrors { get; } = new List<RecordedEntry>();

        public List<RecordedEntry> AnalyticsEvents { get; } = new List<RecordedEntry>();

        public List<RecordedEntry> NotificationChannels { get; } = new List<RecordedEntry>();

        /// <summary>
        /// Commands the next request of which is answered with a Redirect element.
        /// </summary>
        public HashSet<string> PendingRedirects { get; } = new HashSet<string>();

        #endregion
    }
}
