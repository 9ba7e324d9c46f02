/*
 * Drives the hourly bonus countdown shown by SpecialBonusViewManager. Hourly bonus data comes from
 * cached user data at Start or from GetHourlyBonusObj payloads. It either marks the bonus ready or
 * starts a once-per-second coroutine that writes an HH:mm:ss label and switches the view to ready
 * when time runs out. A collect response plays the collecting state and shows the amount, and a
 * restore payload forces the ready state. Only one timer coroutine runs at a time, because
 * InitTimer stops the previous one first.
 */
using System;
using System.Collections;
using System.Globalization;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SidebarPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using UnityEngine;
using BRIRENEX.Common.Core;

namespace cyreno.SlotsClub.Assets.SidePanel.Scripts.GiftsPanel
{
    public class SpecialBonusManager : ManagerBase
    {
        private const string TimeFormat = "HH:mm:ss";
        /// <summary>
        /// Largest number of seconds that SetTimer writes to the label, 86400.
        /// </summary>
        private const long TwentyFourHoursSecs = 24 * 3600;

        public SpecialBonusViewManager SpecialBonus;
        /// <summary>
        /// InitTimer sets this to true before starting a new timer, and the new coroutine's first
        /// step clears it. While it is true, the loop ends and the end-of-timer state change is
        /// skipped.
        /// </summary>
        private bool _isTimerForceStopped;
        private Coroutine _timerCoroutine;

        protected override void Start()
        {
            base.Start();

            IUserData userData = Resolve<IUserData>();

            if (userData.HourlyBonusObj != null)
            {
                UpdateHourlyBonus(userData.HourlyBonusObj);
            }
        }

        public override void Subscribe()
        {
            base.Subscribe();

            Subscribe<GetHourlyBonusObj>(OnGetHourlyBonus);
            Subscribe<CollectHourlyBonusObj>(OnCollectHourlyBonus);
            Subscribe<RestoreHourlyBonusCounterPayload>(OnRestoreHourlyBonusCounterPayload);
        }

        private void OnRestoreHourlyBonusCounterPayload(RestoreHourlyBonusCounterPayload payload)
        {
            SpecialBonus.UpdateState(SpecialBonusButtonState.ReadyToCollect);
        }

        private void OnGetHourlyBonus(GetHourlyBonusObj hourlyBonusObj)
        {
            UpdateHourlyBonus(hourlyBonusObj);
        }

        private void OnCollectHourlyBonus(CollectHourlyBonusObj hourlyBonusObj)
        {
            SpecialBonus.UpdateState(SpecialBonusButtonState.Collecting);
            SpecialBonus.ShowCollectedAmount(hourlyBonusObj.Bonus);

            IUserData userData = Resolve<IUserData>();
            // Marks user data as having a currency change after a collect.
            userData.IsUpdateNewCurrency = true;
        }

        private void UpdateHourlyBonus(GetHourlyBonusObj hourlyBonusObj)
        {
            // Zero means the bonus is ready now. The animation plays only if the view is visible;
            // otherwise the state is just stored. Integer division in the else branch drops the
            // fraction: 4500 ms gives 4 seconds, and 999 ms gives 0, which ends the timer at once.
            if (hourlyBonusObj.TimeToHourlyBonus == 0)
            {
                SpecialBonus.UpdateState(SpecialBonusButtonState.ReadyToCollect, IsViewActivated());
            }
            else
            {
                // Convert from ms to sec
                InitTimer(hourlyBonusObj.TimeToHourlyBonus / 1000);
            }
        }

        private bool IsViewActivated()
        {
            return SpecialBonus.gameObject.activeInHierarchy;
        }

        private void InitTimer(int secondsLeft)
        {
            _isTimerForceStopped = true;

            if (_timerCoroutine != null)
            {
                StopCoroutine(_timerCoroutine);
            }

            _timerCoroutine = StartCoroutine(UpdateTimer(secondsLeft));
        }

        IEnumerator UpdateTimer(int secondsLeft)
        {
            _isTimerForceStopped = false;

            // With 3 seconds left, the label shows 3, 2 and 1 one second apart and then the loop
            // ends. Zero or negative values skip the loop and go straight to ready.
            while (!_isTimerForceStopped && secondsLeft > 0)
            {
                SetTimer(secondsLeft);
                yield return new WaitForSeconds(1);
                secondsLeft--;
            }

            if (!_isTimerForceStopped)
            {
                // A visible view plays the transition animation. A hidden view only stores
                // ReadyToCollect, which the view replays in its OnEnable.
                if (IsViewActivated())
                {
                    SpecialBonus.UpdateState(SpecialBonusButtonState.TransitionToReady);
                }
                else
                {
                    SpecialBonus.UpdateState(SpecialBonusButtonState.ReadyToCollect, false);
                }
            }
        }

        private void SetTimer(int secondsLeft)
        {
            // Negative values or values above 24 hours leave the label unchanged, and so does a
            // hidden view.
            if (secondsLeft > TwentyFourHoursSecs || secondsLeft < 0 || !IsViewActivated())
            {
                return;
            }

            // The seconds become a tick count on the first day, so 3725 formats as 01:02:05.
            // Exactly 86400 passes the check and shows 00:00:00, because HH wraps at a full day.
            DateTime fromSeconds = new DateTime(TimeSpan.FromSeconds(secondsLeft).Ticks);
            string time = fromSeconds.ToString(TimeFormat, CultureInfo.InvariantCulture);

            SpecialBonus.UpdateTimerLabel(time);
        }
    }
}
