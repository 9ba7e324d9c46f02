// Stand-in for the game's server: the real one is not on these machines.
namespace GameServer
{
    /// <summary>
    /// A message an operator left for a user; delivered with the next login, once.
    /// </summary>
    public sealed class AdminMessage
    {
        public string Title { get; set; }

        public string SubTitle { get; set; }

        public string Text { get; set; }

        public string ImageUrl { get; set; }

        public bool Delivered { get; set; }
    }
}
