// Stand-in for the game's server: the real one is not on these machines.
using System;

namespace GameServer
{
    /// <summary>
    /// A gift a friend sent the user, waiting to be fetched (CMD_FETCH_REQUEST) and collected
    /// (CollectGifts). Type 1 coins, 2 gift spins.
    /// </summary>
    public sealed class GiftRequest
    {
        public string Id { get; set; }

        public string FromId { get; set; }

        public string FromName { get; set; }

        public int Type { get; set; }

        public DateTime Created { get; set; }

        /// <summary>
        /// The request was deleted (deleteFBrequest): no longer fetched, but still collected by its
        /// sender, since the client sends the delete together with the collect.
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
