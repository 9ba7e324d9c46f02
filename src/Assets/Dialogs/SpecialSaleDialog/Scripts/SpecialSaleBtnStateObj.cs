/*
 * Holds one visual state of a sale button: its price, coin and percentage labels plus extra
 * renderers, all faded together by alpha. Awake collects whichever labels are assigned and starts
 * fully transparent. PlayFadeIn and PlayFadeOut ramp that alpha over one second through
 * SetAlphaToEffectedObjects. That method also records the value in CurrentAlpha, so a caller can
 * read it and restore it.
 */
namespace cyreno.SlotsClub.Assets.Dialogs.SpecialSaleDialog.Scripts
{
    using System.Collections;
    using System.Collections.Generic;
    using cyreno.SlotsClub.Common.U3D.Helpers;
    using BRIRENEX.Common.Core;
    using BRIRENEX.Common.Fonts.BitmapFont;
    using UnityEngine;

    public class SpecialSaleBtnStateObj : MonoBehaviorBase
    {
        private const string MaterialColorPropertyName = "_Color";
        private const string ExtraCoinsTextFormat = "{0}% Extra Coins";
        /// <summary>
        /// Length of both fades in seconds.
        /// </summary>
        private const float BlendAnimTimeSecs = 1f;

        public BitMapLabel PriceLabel;
        public BitMapLabel CoinsLabel;
        public BitMapLabel CoinsTextLabel;
        public bool IsExtraCoinsPercentage;

        public Renderer[] ExtraAnimationItems;
        /// <summary>
        /// Filled in Awake with only the non-null labels, so unassigned labels are skipped by every
        /// alpha change.
        /// </summary>
        private readonly List<BitMapLabel> _effectedTexts = new List<BitMapLabel>();


        protected override void Awake()
        {
            base.Awake();

            InitAnimationEffectTexts();
            // Each state object starts invisible until a fade brings it in.
            Reset();
        }

        /// <summary>
        /// Last alpha applied. SpecialSaleBuyButton reads it to restore the fade level after
        /// building its command.
        /// </summary>
        public float CurrentAlpha { get; private set; }

        public void Reset()
        {
            SetAlphaToEffectedObjects(0f);
        }

        private void InitAnimationEffectTexts()
        {
            if (PriceLabel != null)
            {
                _effectedTexts.Add(PriceLabel);
            }
            if (CoinsLabel != null)
            {
                _effectedTexts.Add(CoinsLabel);
            }
            if (CoinsTextLabel != null)
            {
                _effectedTexts.Add(CoinsTextLabel);
            }
        }
        
        public void PlayFadeIn()
        {
            StartCoroutine(FadeInCoroutine(0f, 1f));
        }
        
        public void PlayFadeOut()
        {
            StartCoroutine(FadeOutCoroutine(1f, 0f));
        }

        private IEnumerator FadeInCoroutine(float startAlpha, float endAlpha)
        {
            SetAlphaToEffectedObjects(startAlpha);

            var curTimerRatio = 0f;
            while (curTimerRatio < 1f)
            {
                // The ratio grows by frame time over one second. At about 60 frames per second the
                // loop runs roughly 60 times.
                curTimerRatio += Time.deltaTime / BlendAnimTimeSecs;
                SetAlphaToEffectedObjects(endAlpha * curTimerRatio);
                yield return null;
            }

            // The loop can end with the ratio slightly past 1. This final set leaves the exact end
            // value.
            SetAlphaToEffectedObjects(endAlpha);
        }

        private IEnumerator FadeOutCoroutine(float startAlpha, float endAlpha)
        {
            SetAlphaToEffectedObjects(startAlpha);

            var curTimerRatio = 0f;
            while (curTimerRatio < 1f)
            {
                curTimerRatio += Time.deltaTime / BlendAnimTimeSecs;
                // Alpha falls linearly from startAlpha toward 0 as the ratio approaches 1.
                SetAlphaToEffectedObjects(startAlpha * (1f - curTimerRatio));
                yield return null;
            }

            SetAlphaToEffectedObjects(endAlpha);
        }

        public void SetAlphaToEffectedObjects(float alpha)
        { 
            CurrentAlpha = alpha;

            foreach (var r in ExtraAnimationItems)
            {
                // Materials without a _Color property are left alone instead of being given a
                // colour.
                if (!r.material.HasProperty(MaterialColorPropertyName))
                {
                    continue;
                }

                var newColor = r.material.color;
                newColor.a = alpha;
                r.material.color = newColor;
            }

            foreach (var text in _effectedTexts)
            {
                var newColor = text.color;
                newColor.a = alpha;
                text.color = newColor;
            }
        }

        public void SetPrice(float price)
        {
            var priceTxt = StringFormatter.Default.FormatPriceDollar(price);
            PriceLabel.text = priceTxt;
        }

        public void SetCoins(int coins)
        {
            var coinsTxt = StringFormatter.Default.FormatMoney(coins, true);
            CoinsLabel.text = coinsTxt;
        }

        public void SetPercentage(int percentage)
        {
            // Without the flag the coin text label keeps its existing content.
            if (!IsExtraCoinsPercentage)
            {
                return;
            }

            // For example, 20 produces "20% Extra Coins".
            var percentageStr = string.Format(ExtraCoinsTextFormat, percentage);
            CoinsTextLabel.text = percentageStr;
        }
    }
}
