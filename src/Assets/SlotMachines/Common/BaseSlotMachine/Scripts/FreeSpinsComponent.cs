/*
 * Shows the free-spins overlay: a siren model, a count panel, and labels for spins left and
 * winnings. StartFreeSpins resets the totals and shows the panel, rewinding the siren entry clip
 * to play forward. AddToTotalWinnings counts the winnings label up from the previous total to the
 * new one through a MoneyCounter, and spins the siren lights faster on each win. EndFreeSpins
 * hides the labels, plays the entry clip backwards and deactivates the siren once one clip length
 * has passed. The MoneyCounter is added in Awake, and its update event is subscribed only while
 * the component is enabled.
 */
using System.Globalization;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;
using BRIRENEX.Common.Messaging;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    public class FreeSpinsComponent : MonoBehaviorBase
    {
        public BitMapLabel SpinsLeftObj;
        public BitMapLabel CurrentWinningsObj;
        private MoneyCounter _moneyCounter;

        public GameObject Siren;
        public GameObject CountPanel;
        public GameObject SirenLights;

        public GameObject[] AASpriteObjects;

        private Animation _sirenAnimation;
        private Animation _sirenLightsAnimation;
        private const float AnimationTime = 1.0f;

        private int _freeSpinsLeft;

        /// <summary>
        /// _currentWinAmount is where each count starts and _endAmount is the running total; both
        /// are zeroed when free spins start and end.
        /// </summary>
        private long _currentWinAmount;
        private long _endAmount;

        private const string SirenLightsAnimation = "SirenLightsRotate";
        private const string SirenEnterAnimation = "Default Take";

        protected override void Awake()
        {
            base.Awake();

            _moneyCounter = gameObject.AddComponent<MoneyCounter>();
            _sirenAnimation = Siren.GetComponent<Animation>();
            _sirenLightsAnimation = SirenLights.GetComponent<Animation>();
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
            var amount = e.Argument;

            CurrentWinningsObj.text = Singleton<StringFormatter>.Default.FormatMoney(amount);
        }

        public void StartFreeSpins()
        {
            _currentWinAmount = 0;
            _endAmount = 0;

            SpinsLeftObj.gameObject.SetActive(true);
            CurrentWinningsObj.gameObject.SetActive(true);
            CurrentWinningsObj.text = Singleton<StringFormatter>.Default.FormatMoney(0);

            // Rewinds the entry clip and sets it to forward speed, undoing the reverse setup left
            // by EndFreeSpins.
            _sirenAnimation[SirenEnterAnimation].speed = 1;
            _sirenAnimation[SirenEnterAnimation].time = 0;

            Siren.SetActive(true);
            CountPanel.SetActive(true);
            SirenLights.SetActive(false);
            // The lights start hidden with zero rotation speed; each positive win adds one to that
            // speed.
            _sirenLightsAnimation[SirenLightsAnimation].speed = 0;

            // ShowAA is invoked by name half a second later.
            Invoke("ShowAA", .5f);
        }

        public void AddToTotalWinnings(long addAmount)
        {
            // Zero or negative amounts change nothing, including the total.
            if (addAmount > 0)
            {
                SirenLights.SetActive(true);
                _sirenLightsAnimation[SirenLightsAnimation].speed += 1;
                Singleton<IMessenger, Messenger>.Default.Publish(new GeneralPlaySoundPayload("free_spins_level_change", true));

                // Each count starts from the previous total, not from the label's current value.
                // For example, after wins of 100 and 50, the second count runs from 100 to 150
                // over one second.
                _currentWinAmount = _endAmount;
                _endAmount = _currentWinAmount + addAmount;

                _moneyCounter.StartCounting(_currentWinAmount, _endAmount, AnimationTime,
                                            EasingFunctionType.Linear, true, "general_money_up");
            }
        }

        public void UpdateFreeSpinsLeft(int freeSpinsLeft)
        {
            _freeSpinsLeft = freeSpinsLeft;
            SpinsLeftObj.text = _freeSpinsLeft.ToString(CultureInfo.InvariantCulture);
        }

        public void EndFreeSpins()
        {
            _currentWinAmount = 0;
            _endAmount = 0;

            SpinsLeftObj.gameObject.SetActive(false);
            CurrentWinningsObj.gameObject.SetActive(false);

            // Speed -1 starting from the clip's end plays it in reverse. HideSiren is scheduled
            // one clip length later, so the siren is deactivated when the reverse playback ends.
            _sirenAnimation[SirenEnterAnimation].speed = -1;
            _sirenAnimation[SirenEnterAnimation].time = _sirenAnimation[SirenEnterAnimation].length;

            _sirenAnimation.Play(SirenEnterAnimation);
            CountPanel.SetActive(false);
            Invoke("HideSiren", _sirenAnimation[SirenEnterAnimation].length);

            HideAA();
        }
        private void HideSiren()
        {
            Siren.SetActive(false);
        }

        private void ShowAA()
        {
        }

        private void HideAA()
        {
        }
    }
}
