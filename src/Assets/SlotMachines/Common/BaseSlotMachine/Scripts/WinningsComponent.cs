/*
 * Plays the win celebration after a spin. It sizes the win as a multiple of the current bet
 * against the configured thresholds, then runs a coroutine that counts the win label up from 0 to
 * the total while start and stop sound payloads are published around it. Awake reads the
 * thresholds and attaches a MoneyCounter to the counter label. While the component is enabled,
 * each ResultUpdate from that counter writes formatted money into the label. Callers yield on
 * WaitForWinAnimationEnd and can read IsBigWin from its first step, and ResetComponent stops the
 * label animation and hides all win objects.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
	public class WinningsComponent : ViewModel
    {
        private const string LowWinStr = "LowWin";
        private const string MediumWinStr = "MediumWin";
        private const string BigWinStr = "BigWin";

        private const string WinTextAnimation = "WinTextAnimation";

        /// <summary>
        /// Cleared at the start of every WaitForWinAnimationEnd and set true for both medium and
        /// big wins, so it reflects only the latest spin.
        /// </summary>
        public bool IsBigWin { get; private set; }

        public BigWinCoins BigWinCoins;
        public BitMapLabel LowWinLabel;
		public BitMapLabel WinCounterLabel;

        private Animation winCounterLabelAnimation;
        private float _mediumWinValue;
        private float _bigWinValue;
        private float _bigWinCounterTime;
        private MoneyCounter _moneyCounter;
        private List<string> _lowWinStr;

		#region Init

        protected override void Awake()
        {
            base.Awake();

            // The counter is added at runtime, in Awake, because OnEnable subscribes to it and
            // Unity runs Awake before OnEnable.
            _moneyCounter = WinCounterLabel.gameObject.AddComponent<MoneyCounter>();

            var configuration = Resolve<IConfigurationManager>();
            _mediumWinValue = configuration.ConfigurationData.AppGameParameters.MediumWin;
            _bigWinValue = configuration.ConfigurationData.AppGameParameters.BigWin;
            _bigWinCounterTime = configuration.ConfigurationData.AppGameParameters.BigWinCounterTime;
            var winStrings =
                configuration.ConfigurationData.AppGameParameters.WinStrings.WinStrParameters;

            _lowWinStr = new List<string>(winStrings.Select(x => x.WinStr));

            // Both win coroutines wait on this animation's isPlaying, so its clip length sets how
            // long a celebration lasts.
            winCounterLabelAnimation = WinCounterLabel.gameObject.GetComponent<Animation>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Removing before adding keeps exactly one subscription, even if OnEnable runs again
            // while the handler is still attached.
            _moneyCounter.ResultUpdate -= _moneyCounter_ResultUpdate;
            _moneyCounter.ResultUpdate += _moneyCounter_ResultUpdate;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _moneyCounter.ResultUpdate -= _moneyCounter_ResultUpdate;
        }

        void _moneyCounter_ResultUpdate(object sender, GenericEventArgs<long> e)
        {
            // Called for every value the counter produces, so the label shows each intermediate
            // amount as money text.
            WinCounterLabel.text = Singleton<StringFormatter>.Default.FormatMoney(e.Argument, true);
        }
		
		#endregion Init

        private IEnumerator ActivateRegularWin(long totalWon)
        {
            Publish(new SlotMachinePlaySoundPayload("win_big", true));

            Publish(new GeneralPlaySoundPayload("flying_coins", true, true));

            WinCounterLabel.gameObject.SetActive(true);

            // Counts linearly from 0 to totalWon over the configured BigWinCounterTime seconds.
            _moneyCounter.StartCounting(0, totalWon, _bigWinCounterTime, EasingFunctionType.Linear, true, "general_money_up");

            // The wait follows the label animation, not the count, so the label is hidden when the
            // animation ends, whether or not counting has finished.
            while (winCounterLabelAnimation.isPlaying)
            {
                yield return null;
            }

            Publish(new GeneralPlaySoundPayload("flying_coins", false, false));
            WinCounterLabel.gameObject.SetActive(false);
        }

        // win fountain with larger values
        IEnumerator ActivateBigWinFountain(long totalWon)
        {
            Publish(new SlotMachinePlaySoundPayload("win_big", true));

            Publish(new GeneralPlaySoundPayload("flying_coins", true, true));

            BigWinCoins.gameObject.SetActive(true);
            WinCounterLabel.gameObject.SetActive(true);

            _moneyCounter.StartCounting(0, totalWon, _bigWinCounterTime, EasingFunctionType.Linear, true, "general_money_up");

            while (winCounterLabelAnimation.isPlaying)
            {
                yield return null;
            }

            // Stopping and rewinding returns the clip to its first frame, so the next win plays it
            // from the start.
            winCounterLabelAnimation.Stop();
            winCounterLabelAnimation.Rewind();

            WinCounterLabel.gameObject.SetActive(false);

            // The coin particles can outlast the label, so the coins sound is stopped and the
            // fountain hidden only once the particles finish.
            while (BigWinCoins.CoinsFountainParticles.isPlaying)
            {
                yield return null;
            }
            Publish(new GeneralPlaySoundPayload("flying_coins", false, false));

            BigWinCoins.gameObject.SetActive(false);
            WinCounterLabel.gameObject.SetActive(false);
        }

		/// <summary>
		/// handles win messages sending
		/// </summary>
		public IEnumerator WaitForWinAnimationEnd(SpinResultObj spinResultObj)
		{
		    IsBigWin = false;
			var winStr = GetWinSize(spinResultObj);

			// Medium and big wins share the fountain path and both count as a big win.
			switch (winStr)
			{
				case MediumWinStr: 
				case BigWinStr:
				    IsBigWin = true;
					yield return StartCoroutine(ActivateBigWinFountain(spinResultObj.TotalWon));
					break;
				case LowWinStr:
					yield return StartCoroutine(ActivateRegularWin(spinResultObj.TotalWon));
					break;
			}
		}			

		public void ResetComponent()
		{
            // Besides stopping the label animation, this also hides LowWinLabel, which neither win
            // coroutine shows or hides.
            winCounterLabelAnimation.Stop();
            winCounterLabelAnimation.Rewind();

            BigWinCoins.gameObject.SetActive(false);
		    LowWinLabel.gameObject.SetActive(false);
            WinCounterLabel.gameObject.SetActive(false);
		}

		/// <summary>
		/// Gets the win str.
		/// </summary>
		/// <returns>The win str.</returns>
		/// <param name="spinResultObj">Spin result.</param>
		private string GetWinSize(SpinResultObj spinResultObj)
		{
		    // Sizes the win as a multiple of the current bet against the configured BigWin and
		    // MediumWin. For example, with 10 and 5, 120 won on a bet of 10 is 12 (> 10, big),
		    // and 60 on 10 is 6 (> 5, medium).
		    var gameManager = Resolve<IGameManager>();
		    var amountWon = spinResultObj.TotalWon/gameManager.CurrentBet;

		    // Both comparisons are strict, so a ratio equal to a threshold drops to the tier
		    // below: with BigWin 10 and MediumWin 5, a ratio of exactly 10 is medium and exactly 5
		    // returns an empty string.
		    if (amountWon > _bigWinValue)
				return BigWinStr;
			else if (amountWon > _mediumWinValue)
				return MediumWinStr;
			else
				return string.Empty;
		}
	}
}
