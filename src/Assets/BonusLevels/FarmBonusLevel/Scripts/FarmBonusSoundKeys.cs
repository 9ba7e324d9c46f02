/*
 * String keys that the farm bonus level sends in SlotBonusPlaySoundPayload to choose its
 * background, lose and three win sounds.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.FarmBonusLevel.Scripts
{
    public class FarmBonusSoundKeys
    {
        #region Constants

        public const string Background = "background";

        public const string BonusLose = "bonus_lose";

        public const string BonusWin1 = "bonus_win1";

        public const string BonusWin2 = "bonus_win2";

        public const string BonusWin3 = "bonus_win3";

        #endregion
    }
}
