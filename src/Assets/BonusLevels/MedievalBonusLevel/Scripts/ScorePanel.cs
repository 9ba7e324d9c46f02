/*
 * Shows the bonus score and animates it. UpdateScore makes the attached MoneyCounter count from
 * the current score to the new one over 1.5 seconds, and each ResultUpdate it raises stores the
 * value and reformats the label.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using cyreno.SlotsClub.Common.U3D.Helpers;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;

namespace cyreno.SlotsClub.Assets.BonusLevels.MedievalBonusLevel.Scripts
{
    public class ScorePanel : MonoBehaviorBase
    {
        private const float ScoreAnimationSecs = 1.5f;
        public BitMapLabel ScoreLabel;
        private long _currentScore;
        private MoneyCounter _moneyCounter;

        protected override void Awake()
        {
            base.Awake();

            // Awake runs before OnEnable, so the counter exists by the time OnEnable subscribes;
            // the label starts at a score of 0.
            _moneyCounter = gameObject.AddComponent<MoneyCounter>();
            ScoreLabel.text = Singleton<StringFormatter>.Default.FormatMoney(_currentScore, true);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _moneyCounter.ResultUpdate += _moneyCounter_ResultUpdate;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _moneyCounter.ResultUpdate -= _moneyCounter_ResultUpdate;
        }

        private void _moneyCounter_ResultUpdate(object sender, GenericEventArgs<long> e)
        {
            _currentScore = e.Argument;
            ScoreLabel.text = Singleton<StringFormatter>.Default.FormatMoney(_currentScore, true);
        }

        public void UpdateScore(long newScore)
        {
            // Counting starts from the last value reported, so a call made mid-count continues
            // from the amount shown.
            _moneyCounter.StartCounting(_currentScore, newScore, ScoreAnimationSecs, EasingFunctionType.Linear, true, "general_money_up");
        }
    }
}
