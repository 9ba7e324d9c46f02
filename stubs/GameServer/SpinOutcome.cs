// Stand-in for the game's server: the real one is not on these machines.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// What a spin came to: the "spin" element for the client, and the sums the account is
    /// updated with.
    /// </summary>
    public sealed class SpinOutcome
    {
        public JsonObject Element { get; set; }

        public string[] Symbols { get; set; }

        public List<LineWin> Lines { get; set; }

        /// <summary>
        /// Coins of the spin itself: lines, jackpot and personal jackpots ("totalWon").
        /// </summary>
        public long TotalWon { get; set; }

        /// <summary>
        /// Coins of the free spins the spin started ("freeSpinsWon").
        /// </summary>
        public long FreeSpinsWon { get; set; }

        /// <summary>
        /// Coins of the bonus level the spin started ("bonusLevel").
        /// </summary>
        public long BonusLevel { get; set; }

        /// <summary>
        /// The spin won the machine's jackpot or a personal one.
        /// </summary>
        public bool Jackpot { get; set; }
    }
}
