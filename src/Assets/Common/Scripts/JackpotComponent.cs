using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;

namespace cyreno.SlotsClub.Assets.Common.Scripts
{
    /// <summary>
    /// A machine's progressive jackpot display (lobby icon badge, jackpot machines). It shows the
    /// amount it is given and counts up to each new amount: the ones its machine passes to
    /// UpdateJackpot and the ones the server's GetJackpots replies publish for its machine id.
    /// </summary>
    public class JackpotComponent : ViewModel
    {
        #region public members

        public BitMapLabel JackpotLabel;

        /// <summary>
        /// Seconds a change of amount takes to count up.
        /// </summary>
        public float CountTime = 2f;

        #endregion

        #region private members

        private MoneyCounter.MoneyCounter _counter;
        private long _jackpotAmount;
        private int _machineId;

        #endregion

        #region unity members

        protected override void Awake()
        {
            base.Awake();

            _counter = gameObject.AddComponent<MoneyCounter.MoneyCounter>();
            _counter.ResultUpdate += OnCounterResultUpdate;
        }

        #endregion

        #region public methods

        public override void Subscribe()
        {
            Subscribe<JackpotObj>(OnJackpotUpdated);
        }

        /// <summary>
        /// Shows the amount at once, without counting, for the machine with this server id.
        /// </summary>
        public void InitJackpotComponent(long jackpotAmount, int machineId)
        {
            _machineId = machineId;
            _jackpotAmount = jackpotAmount;
            SetLabel(jackpotAmount);
        }

        /// <summary>
        /// Counts from the shown amount up to the new one; a lower amount (the pot was won) is
        /// shown at once.
        /// </summary>
        public void UpdateJackpot(long newJackpotAmount)
        {
            if (newJackpotAmount > _jackpotAmount)
            {
                _counter.StartCounting(_jackpotAmount, newJackpotAmount, CountTime, EasingFunctionType.Linear, false);
            }
            else
            {
                SetLabel(newJackpotAmount);
            }

            _jackpotAmount = newJackpotAmount;
        }

        #endregion

        #region private methods

        private void OnJackpotUpdated(JackpotObj jackpot)
        {
            if (jackpot.MachineId != _machineId)
            {
                return;
            }

            UpdateJackpot(jackpot.Jackpot);
        }

        private void OnCounterResultUpdate(object sender, GenericEventArgs<long> e)
        {
            SetLabel(e.Argument);
        }

        private void SetLabel(long amount)
        {
            if (JackpotLabel != null)
            {
                JackpotLabel.text = Singleton<StringFormatter>.Default.FormatMoney(amount, true);
            }
        }

        #endregion
    }
}
