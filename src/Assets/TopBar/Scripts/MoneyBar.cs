using BRIRENEX.Common.Core;
using UnityEngine;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Helpers;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using BRIRENEX.Common.Logger.Base;

namespace cyreno.SlotsClub.Assets.TopBar.Scripts
{
    /// <summary>
    /// a script that managed the animation and text update of money values
    /// </summary>
    public class MoneyBar : MonoBehaviorBase
    {
        #region public members
        /// <summary>
        /// Animator of coin glow animtion
        /// </summary>
        public Animator CoinAnimator;
        /// <summary>
        /// Renderer of coin glow animation
        /// </summary>
        public SpriteRenderer CoinGlowRenderer;
        /// <summary>
        /// text label of money amount
        /// </summary>
        public BitMapLabel MoneyText;
        /// <summary>
        /// mc coins art that change by the rank of the player
        /// </summary>
        public Sprite[] McCoins;
        /// <summary>
        /// renderer of the mcCoin
        /// </summary>
        public SpriteRenderer McCoinRenderer;

        #endregion

        #region private members
        /// <summary>
        /// Seconds for both the count-up and the coin glow window.
        /// </summary>
        private const float AnimationTime = 1f;
        private float _animationTimer;
        private bool _isToAnimate;
        private Color TransparentColor = new Color(1, 1, 1, 0);
        private long _currentTotalBalance;
        private MoneyCounter _moneyCounter;

        #endregion

        /// <summary>
        /// unity method that called when initializing script
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // The counter is added at runtime, so the prefab needs none. Awake runs before
            // OnEnable, so it exists before the subscription there.
            _moneyCounter = gameObject.AddComponent<MoneyCounter>();
            UpdateData();
        }

        /// <summary>
        /// called when gameobject enabled
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            // Counter ticks that occur while this object is disabled do not reach the label.
            _moneyCounter.ResultUpdate += _moneyCounter_ResultUpdate;
        }

        /// <summary>
        /// called when gameobject has disabled
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            _moneyCounter.ResultUpdate -= _moneyCounter_ResultUpdate;
        }

        /// <summary>
        /// get current money amount
        /// </summary>
        public void UpdateData()
        {
            IMoneyManager moneyManager = IocManager.Default.Resolve<IMoneyManager>();

            _currentTotalBalance = moneyManager.GetUserTotalBalance();

            SetNewMoneyAmount(_currentTotalBalance);
        }

        /// <summary>
        /// update money rank in topbar
        /// </summary>
        /// <param name="rank">number of rank</param>
        public void UpdateMcCoin(int rank)
        {
            // Ranks are 1-based: rank 1 uses McCoins[0]. Rank 0 or a rank above McCoins.Length
            // throws IndexOutOfRangeException.
            McCoinRenderer.sprite = McCoins[rank - 1];
        }

        /// <summary>
        /// handler for changes in counter
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void _moneyCounter_ResultUpdate(object sender, GenericEventArgs<long> e)
        {
            // Each counter tick re-enables the glow animator while the glow window is open.
            if (_isToAnimate)
            {
                PlayCoinGlowAnimation();
            }
            SetNewMoneyAmount(e.Argument);
        }

        /// <summary>
        /// called every frame
        /// </summary>
        protected void Update()
        {
            if (!_isToAnimate)
            {
                return;
            }
            // One second after the count starts, the glow animator stops and its sprite turns
            // transparent; the counter itself is not stopped here.
            if (_animationTimer >= AnimationTime)
            {
                _isToAnimate = false;
                CoinAnimator.enabled = false;
                CoinGlowRenderer.color = TransparentColor;
            }
            _animationTimer += Time.deltaTime;
        }
        /// <summary>
        /// start lerp animation
        /// </summary>
        public void PlayCoinGlowAnimation()
        {
            CoinAnimator.enabled = true;
        }
        /// <summary>
        /// update money amount
        /// </summary>
        /// <param name="newMoneyAmount">new money amount</param>
        /// <param name="isWithAnimation">is with animation or not</param>
        public void SetNewMoneyValue(long newMoneyAmount, bool isWithAnimation)
        {
            LogHelper.Log(LogOperationType.Trace, string.Format("at MoneyBarScript: at SetNewMoneyValue: newMoneyAmount: {0} oldMoneyAmount: {1}, isWithAnimation: {2}", newMoneyAmount, _currentTotalBalance, isWithAnimation), LogTarget.Console);
            // Decreases and non-animated changes apply at once; only increases count up. An equal
            // amount with animation changes nothing.
            if (_currentTotalBalance > newMoneyAmount || !isWithAnimation)
            {
                LogHelper.Log(LogOperationType.Trace, string.Concat("before of setting money: ", _currentTotalBalance), LogTarget.Console);
                SetNewMoneyAmount(newMoneyAmount);
            }
            else if (_currentTotalBalance < newMoneyAmount)
            {
                // Counts linearly from the displayed balance to the new one over AnimationTime.
                _moneyCounter.StartCounting(_currentTotalBalance, newMoneyAmount, AnimationTime, EasingFunctionType.Linear, true, "topbar_money_up");
                // The displayed balance keeps its old value until the counter reports, because
                // each tick goes through SetNewMoneyAmount.
                _animationTimer = 0;
                _isToAnimate = true;
                LogHelper.Log(LogOperationType.Trace, "StartAmount: " + _currentTotalBalance + ", EndAmount: " + newMoneyAmount, LogTarget.Console);
            }
        }

        /// <summary>
        /// set new money amount
        /// </summary>
        /// <param name="newAmount">money amount update</param>
        private void SetNewMoneyAmount(long newAmount)
        {
            _currentTotalBalance = newAmount;

            // Balances of ten million and above use the short formatter; smaller ones show the
            // full amount.
            if (_currentTotalBalance < 10000000)
            {
                MoneyText.text = Singleton<StringFormatter>.Default.FormatMoney(_currentTotalBalance, true);
            }
            else
            {
                MoneyText.text = Singleton<StringFormatter>.Default.FormatShortMoney(_currentTotalBalance, true);
            }
        }
    }
}
