namespace cyreno.Infr.Client.Common.Slots.BonusLevel
{
    /// <summary>
    /// One item a bonus level reveals: the object type it shows and the win written on it. A fake
    /// is a decoy that shows a win which is never paid.
    /// </summary>
    public class WinObject
    {
        public int Win { get; set; }

        public int Type { get; set; }

        public bool IsFake { get; set; }

        /// <summary>
        /// Type and win for the debug lists, fakes marked with an "f": "3:72", "f4:44".
        /// </summary>
        public override string ToString()
        {
            return (IsFake ? "f" : string.Empty) + Type + ":" + Win;
        }
    }
}
