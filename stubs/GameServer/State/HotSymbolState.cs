// Stand-in for the game's server: the real one is not on these machines.
namespace GameServer
{
    /// <summary>
    /// A hot symbol running on one machine for one user: every later spin on that machine adds
    /// the symbol's icon bonus to the pot for each visible copy, until the spins run out and the
    /// pot is collected (CollectFireBonus).
    /// </summary>
    public sealed class HotSymbolState
    {
        public string Symbol { get; set; }

        public int SpinsLeft { get; set; }

        public long Pot { get; set; }

        public long IconBonus { get; set; }

        /// <summary>
        /// True on the reply of the spin that made the symbol hot ("newSymbol" is sent once).
        /// </summary>
        public bool IsNew { get; set; }
    }
}
