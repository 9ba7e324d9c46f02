// ReSharper disable once CheckNamespace
namespace cyreno.SlotsClub.Assets.BonusLevels.GrimmBonusLevel.Scripts
{
    /// <summary>
    /// String keys passed to SlotBonusPlaySoundPayload by FrogManager and GrimmBonusManager;
    /// changing a value changes which sound the payload names.
    /// </summary>
    public class GrimmBonusSoundKeys
    {
        public const string Background = "background";

        public const string BonusLose = "bonus_lose";
        public const string BonusWin1 = "bonus_win";
        public const string BonusWin2 = "bonus_win2";
        public const string BonusWin3 = "bonus_win3";
        public const string StaticFrog = "bonus_frog_croak";
        public const string FrogEscape = "bonus_frog_jump";
    }
}
