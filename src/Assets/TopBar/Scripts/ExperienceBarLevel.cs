/*
 * Shows a level number on a bitmap label, formatted with the invariant culture so the text does
 * not vary with the device's culture.
 */
using System.Globalization;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;

namespace cyreno.SlotsClub.Assets.TopBar.Scripts
{
    public class ExperienceBarLevel : MonoBehaviorBase
    {
        #region Public members

        public BitMapLabel LevelText;

        #endregion

        #region Public methods

        public void SetNewLevelValue(long newLevelValue)
        {
            LevelText.text = newLevelValue.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
