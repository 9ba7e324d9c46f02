/*
 * Shows one level-up bonus as an icon with a value and a caption. Awake hides all five icons, then
 * InitializeBonusText picks the text format and the icon to show from the bonus type string.
 * "Lines" shows a plain count and the other known types show formatted money.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.Helpers;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.LevelUp.Scripts
{
    public class LevelBonusObj : MonoBehaviorBase
    {
        public BitMapLabel TitleText;
        public BitMapLabel BonusText;

        public GameObject BetUp;
        public GameObject LinesUp;
        public GameObject MemberBonusUp;
        public GameObject CoinsBonus;
        public GameObject SpecialBonus;

        public string BonusType { get; set; }

        /// <summary>
        /// All icons start hidden, so only the one InitializeBonusText activates is visible.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            BetUp.SetActive(false);
            LinesUp.SetActive(false);
            MemberBonusUp.SetActive(false);
            CoinsBonus.SetActive(false);
            SpecialBonus.SetActive(false);
        }

        public void InitializeBonusText(string bonusType, long value)
        {
            BonusType = bonusType;
            string bonusText = string.Empty;
            string textUnder = string.Empty;

            // An unknown type matches no case and leaves both labels empty with no icon shown.
            switch (bonusType)
            {
                case "BetPerLine":
                    bonusText = Singleton<StringFormatter>.Default.FormatMoney(value);
                    textUnder = "Max Bet";
                    BetUp.SetActive(true);
                    break;
                case "Lines":
                    // Example: a value of 25 gives "25 Lines".
                    bonusText = value + " Lines";
                    textUnder = "Max Lines";
                    LinesUp.SetActive(true);
                    break;
                case "Bonus":
                    bonusText = Singleton<StringFormatter>.Default.FormatMoney(value);
                    textUnder = "Max Member Bonus";
                    MemberBonusUp.SetActive(true);
                    break;
                case "Money":
                    bonusText = Singleton<StringFormatter>.Default.FormatMoney(value);
                    textUnder = "Level Up Bonus";
                    CoinsBonus.SetActive(true);
                    break;
                case "HourlyBonus":
                    bonusText = Singleton<StringFormatter>.Default.FormatMoney(value);
                    textUnder = "Hourly Bonus";
                    SpecialBonus.SetActive(true);
                    break;
            }

            // Icons are only switched on in this method, so hiding them relies on Awake.
            BonusText.text = bonusText;
            TitleText.text = textUnder;
        }

    }
}
