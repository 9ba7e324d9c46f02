// Stand-in for the game's server: the real one is not on these machines.
namespace GameServer
{
    /// <summary>
    /// One personal ("reel") jackpot: each S4 landing on its reel counts one; at the limit the pot
    /// pays out and starts over.
    /// </summary>
    public sealed class ReelJackpotState
    {
        public int Reel { get; set; }

        public long Pot { get; set; }

        public int Count { get; set; }

        public int Limit { get; set; }
    }
}
