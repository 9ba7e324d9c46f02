// Stand-in for the game's server: the real one is not on these machines.
namespace GameServer
{
    /// <summary>
    /// Coins an operator put aside for a user; shown at login, credited once by CollectAdminDeposit.
    /// </summary>
    public sealed class AdminDeposit
    {
        public int Id { get; set; }

        public long Amount { get; set; }

        public string Message { get; set; }

        public bool Collected { get; set; }
    }
}
