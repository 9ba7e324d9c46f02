// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// One player as the server keeps it in memory.
    /// </summary>
    public sealed class UserAccount
    {
        public UserAccount(string cid, string network, string networkId)
        {
            Cid = cid;
            Network = network;
            NetworkId = networkId;
            Level = 1;
            MaxLines = Catalog.MaxLines;
            LastReportedRank = 1;
        }

        #region Identity

        /// <summary>
        /// The server's id for the user ("cid" in Auth, "uid" on every later request).
        /// </summary>
        public string Cid { get; }

        /// <summary>
        /// The signature handed out with the cid ("scsig"); renewed on each sign-in.
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// Signatures of sessions ended by a sign-in elsewhere, each with the message for the client that still holds it.
        /// </summary>
        public Dictionary<string, string> EndedSessions { get; } = new Dictionary<string, string>();

        public string Network { get; set; }

        public string NetworkId { get; set; }

        /// <summary>
        /// "network:id", as GetUserInfo's "id" carries it.
        /// </summary>
        public string DisplayId => Network + ":" + NetworkId;

        public string FullName { get; set; }

        public bool IsNewPlayer { get; set; }

        public bool IsAdmin { get; set; }

        public string NotificationToken { get; set; }

        #endregion

        #region Currency and progress

        public long Balance { get; set; }

        public int Currency { get; set; }

        public long RankPoints { get; set; }

        public int LastReportedRank { get; set; }

        public int GiftSpins { get; set; }

        public long Xp { get; set; }

        public int Level { get; set; }

        public int MaxLines { get; set; }

        public bool IsBuyer { get; set; }

        #endregion

        #region Bonuses

        public DateTime NextHourlyBonusAt { get; set; }

        public long BonusPot { get; set; }

        public long PiggyBank { get; set; }

        public int ReplenishCount { get; set; }

        public DateTime ReplenishWindowStart { get; set; }

        public Dictionary<int, HotSymbolState> HotSymbols { get; } = new Dictionary<int, HotSymbolState>();

        public Dictionary<int, ReelJackpotState[]> ReelJackpots { get; } = new Dictionary<int, ReelJackpotState[]>();

        #endregion

        #region Social

        public List<GiftRequest> Gifts { get; } = new List<GiftRequest>();

        public HashSet<string> InvitedTokens { get; } = new HashSet<string>();

        public HashSet<string> CollectedCoupons { get; } = new HashSet<string>();

        public Dictionary<int, int> SentGiftCounts { get; } = new Dictionary<int, int>();

        public HashSet<int> SeenNewMachines { get; } = new HashSet<int>();

        #endregion

        #region Admin and purchases

        public List<AdminDeposit> AdminDeposits { get; } = new List<AdminDeposit>();

        public List<AdminMessage> AdminMessages { get; } = new List<AdminMessage>();

        /// <summary>
        /// Purchase bonuses not yet collected, by transaction id.
        /// </summary>
        public Dictionary<string, long> PurchaseBonuses { get; } = new Dictionary<string, long>();

        #endregion
    }
}
