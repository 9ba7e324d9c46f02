/*
 * Fills one column of rank benefits from a rewards object, showing "-" wherever a value is zero.
 */
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.LoyaltyProgram.Scripts
{
    public class CardBenefitColumn : MonoBehaviour
    {
        #region Data Members

        public BitMapLabel HourlyBonus;
        public BitMapLabel GiftSpinBet;
        public BitMapLabel StatusPointMultiplier;
        public BitMapLabel CoinPackageMultiplier;

        #endregion
    
        #region Public Methods
        public void Populate(RankRewardsObj rewards , int moneyMultiplier)
        {
            // The hourly bonus gets a percent sign and then a plus sign: 10 becomes "10%" and then
            // "+10%", while 0 stays "-".
            var uiHourlyBonus = CheckForValue(rewards.HourlyBonus, 0, true);
            uiHourlyBonus = (uiHourlyBonus == "-") ? uiHourlyBonus : "+" + uiHourlyBonus  ;
            HourlyBonus.text = uiHourlyBonus;
            // The gift spin bet is scaled by moneyMultiplier before display, with no percent sign;
            // 5 with a multiplier of 100 shows "500".
            GiftSpinBet.text = CheckForValue(rewards.GiftSpinBet * moneyMultiplier, 0, false);
            // These double multipliers use the current culture's ToString, unlike the integer
            // values above.
            StatusPointMultiplier.text = rewards.StatusPointMultiplier != 0d ? rewards.StatusPointMultiplier.ToString() : "-";
            CoinPackageMultiplier.text = rewards.CoinPackageMultiplier != 0d ? rewards.CoinPackageMultiplier.ToString() : "-";
        }
        #endregion

        #region Private Metods

        /// <summary>
        /// Returns "-" when the two values are equal; otherwise returns the number, with "%"
        /// appended if requested.
        /// </summary>
        private string CheckForValue(int valueToCheck, int valueToCompare, bool addPercentSign)
        {
            if (valueToCheck == valueToCompare)
            {
                return "-";
            }
            return addPercentSign ? valueToCheck + "%" : valueToCheck.ToString();
        }
        #endregion

    }
}
