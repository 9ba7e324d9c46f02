/*
 * Shows the bonus score as a label that counts up. UpdateScore adds to a running total and asks an
 * attached MoneyCounter to animate from the value on screen to that total over the configured
 * BonusScoreCount time. Each ResultUpdate event writes the intermediate value to the label.
 */
using System.Globalization;
using UnityEngine;
using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;
using BRIRENEX.Common.Modularity;

namespace cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts
{
    public class BonusScorePanel : MonoBehaviorBase
    {
        public BitMapLabel ScoreLabel;

        private long _wonCount;
        private long _wonCountTotal;
        private MoneyCounter _moneyCounter;

        private AnimationTimeParameters _animationTimes;
        private float _countAnimationTime;

        protected override void Awake()
        {
            base.Awake();

            IConfigurationManager appConfig = IocManager.Default.Resolve<IConfigurationManager>();

            _animationTimes = appConfig.ConfigurationData.AppGraphicParameters.AnimationTimeParameters;

            _countAnimationTime = _animationTimes.AnimationTimesByName["BonusScoreCount"];

            ScoreLabel.text = "0";

            _wonCount = 0;

            // The counter is added in Awake, which Unity runs before OnEnable subscribes to it.
            _moneyCounter = gameObject.AddComponent<MoneyCounter>();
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
            // _wonCount tracks what is on screen, so an UpdateScore that arrives mid-count starts
            // from the value currently shown.
            _wonCount = e.Argument;

            ScoreLabel.text = _wonCount.ToString(CultureInfo.InvariantCulture);
        }

        public void UpdateScore(long scoreAdd)
        {
            _wonCountTotal += scoreAdd;

            // Example: with 100 shown and a total of 100, UpdateScore(50) counts linearly from 100
            // to 150.
            _moneyCounter.StartCounting(_wonCount, _wonCountTotal, _countAnimationTime, EasingFunctionType.Linear, true,"general_money_up");
        }
    }
}
