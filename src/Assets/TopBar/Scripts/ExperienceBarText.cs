/*
 * Writes the in-level experience and the level total into a bitmap label through the shared string
 * formatter.
 */
using cyreno.SlotsClub.Common.U3D.Helpers;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;

namespace cyreno.SlotsClub.Assets.TopBar.Scripts
{
    public class ExperienceBarText : MonoBehaviorBase
    {
        public BitMapLabel ExpText;

        public void SetNewExpValue(long newXpInLevel, long totalXpInLevel)
        {
            // Negative in-level experience is shown as 0.
            if (newXpInLevel < 0)
            {
                newXpInLevel = 0;
            }
            // Totals of one million or more use the formatter's short form, e.g. 999999 uses the
            // full form and 1000000 the short one.
            if (totalXpInLevel < 1000000)
            {
                ExpText.text = Singleton<StringFormatter>.Default.FormatExperienceString(newXpInLevel, totalXpInLevel);
            }
            else
            {
                ExpText.text = Singleton<StringFormatter>.Default.FormatExperienceStringShort(newXpInLevel, totalXpInLevel);
            }
        }

    }
}
