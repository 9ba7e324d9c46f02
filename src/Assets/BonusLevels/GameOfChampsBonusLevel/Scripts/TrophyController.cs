/*
 * Shows the trophy and counts the big-win label up. Start finds the label under BigWin, attaches a
 * MoneyCounter whose updates are written into that label, and hides BigWin. ShowBigWin then
 * re-shows it and counts from 0 to the value, so Start must run before ShowBigWin.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.GameOfChampsBonusLevel.Scripts
{
    public class TrophyController : MonoBehaviour
    {
        public BitMapLabel Win;
        public GameObject BigWin;
        public GameObject DoubleAnimator;

        private BitMapLabel _bigWinLabel;
        private MoneyCounter _moneyCounter;

        void Start()
        {
            _bigWinLabel = BigWin.GetComponentInChildren<BitMapLabel>();
            _moneyCounter = _bigWinLabel.gameObject.AddComponent<MoneyCounter>();
            _moneyCounter.ResultUpdate += _moneyCounter_ResultUpdate;
            BigWin.SetActive(false);
        }

        void _moneyCounter_ResultUpdate(object sender, GenericEventArgs<long> e)
        {
            // Every counter update replaces the label text with the current count.
            _bigWinLabel.text = e.Argument.ToString();
        }

        public void ShowBigWin(int value)
        {
            BigWin.SetActive(true);
            // Counts from 0 up to value, displaying each step through _moneyCounter_ResultUpdate.
            _moneyCounter.StartCounting(0, value, 1, EasingFunctionType.Linear, true, "general_money_up");
        }
    }
}
