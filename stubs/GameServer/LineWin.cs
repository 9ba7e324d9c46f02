// Stand-in for the game's server: the real one is not on these machines.
namespace GameServer
{
    /// <summary>
    /// One paying line of a draw: its 1-based number, how many cells from the left match, the
    /// symbol, and the coins it pays.
    /// </summary>
    public sealed class LineWin
    {
        public int LineNumber { get; set; }

        public int Streak { get; set; }

        public string Symbol { get; set; }

        public long Amount { get; set; }
    }
}
