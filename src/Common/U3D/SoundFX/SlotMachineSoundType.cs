/*
 * String keys for slot machine reel-stop, win-size and bonus enter and exit sounds.
 */
namespace cyreno.SlotsClub.Common.U3D.SoundFX
{
    public static class SlotMachineSoundType
    {
        /// <summary>
        /// The five stop keys are numbered "stop1" to "stop5". The keys do not always match the
        /// names: WinLarge maps to "win_big" and ExitBonus maps to "bonus_end".
        /// </summary>
        public const string Stop1 = "stop1";
        public const string Stop2 = "stop2";
        public const string Stop3 = "stop3";
        public const string Stop4 = "stop4";
        public const string Stop5 = "stop5";
        public const string WinSmall = "win_small";
        public const string WinMedium = "win_medium";
        public const string WinLarge = "win_big";
        public const string EnterBonus = "enter_bonus";
        public const string ExitBonus = "bonus_end";
    }
}
