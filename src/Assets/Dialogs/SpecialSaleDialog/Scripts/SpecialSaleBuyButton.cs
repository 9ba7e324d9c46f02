/*
 * Drives one buy slot that swaps between Bought, Active, Next and Hidden state objects, with None
 * showing nothing. SetInAppProduct writes price, coins and percentage into the state objects.
 * ChangeState fades the current object out and the new one in, and it reports whether the slot
 * just became Active. Only then does SpecialPurchaseDialog call CreateAnimationButtonCommand,
 * which builds the clickable command on the Active object.
 */
namespace cyreno.SlotsClub.Assets.Dialogs.SpecialSaleDialog.Scripts
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
    using global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects;
    using BRIRENEX.Common.Core;
    using UnityEngine;

    public class SpecialSaleBuyButton : MonoBehaviorBase
    {
        public SpecialSaleBtnStateObj BoughtStateObject;
        public SpecialSaleBtnStateObj ActiveStateObject;
        public SpecialSaleBtnStateObj NextStateObject;
        public SpecialSaleBtnStateObj HiddenStateObject;

        private SpecialSaleItemState _currentState;
        /// <summary>
        /// None maps to null, which ActivateButtonWithFade treats as nothing to show or hide.
        /// </summary>
        private IDictionary<SpecialSaleItemState, SpecialSaleBtnStateObj> _buttonByState;

        protected override void Awake()
        {
            base.Awake();

            _buttonByState = new Dictionary<SpecialSaleItemState, SpecialSaleBtnStateObj>
            {
                { SpecialSaleItemState.None, null },
                { SpecialSaleItemState.Bought, BoughtStateObject },
                { SpecialSaleItemState.Active, ActiveStateObject },
                { SpecialSaleItemState.Next, NextStateObject },
                { SpecialSaleItemState.Hidden, HiddenStateObject }
            };
        }

        public bool ChangeState(SpecialSaleItemState newItemState)
        {
            // Repeating the current state does nothing and returns false. A button that was
            // already Active therefore gets no new command.
            if (newItemState == _currentState)
            {
                return false;
            }

            var newButton = _buttonByState[newItemState];
            var oldButton = _buttonByState[_currentState];

            // The fade runs for up to two seconds. The state is recorded immediately, so later
            // calls compare against the new state.
            StartCoroutine(ActivateButtonWithFade(newButton, oldButton));

            _currentState = newItemState;

            // True only when this call moves the slot into Active.
            return newItemState == SpecialSaleItemState.Active;
        }

        /// <summary>
        /// HiddenStateObject receives no product values; only Bought, Active and Next show them.
        /// </summary>
        public void SetInAppProduct(InAppProduct inAppProduct)
        {
            var price = inAppProduct.Price;
            var coins = inAppProduct.Coins;

            BoughtStateObject.SetPrice(price);
            BoughtStateObject.SetCoins(coins);
            BoughtStateObject.SetPercentage(inAppProduct.SaleFreePercentage);

            ActiveStateObject.SetPrice(price);
            ActiveStateObject.SetCoins(coins);
            ActiveStateObject.SetPercentage(inAppProduct.SaleFreePercentage);

            NextStateObject.SetPrice(price);
            NextStateObject.SetCoins(coins);
            NextStateObject.SetPercentage(inAppProduct.SaleFreePercentage);
        }

        private IEnumerator ActivateButtonWithFade(SpecialSaleBtnStateObj inButton = null, SpecialSaleBtnStateObj outButton = null)
        {
            const float animationTimeSecs = 1.0f;

            // The old object fades out over one second and is deactivated before the new one is
            // activated. The two never fade at the same time.
            if (outButton != null)
            {
                outButton.gameObject.SetActive(true);
                outButton.PlayFadeOut();
                yield return new WaitForSeconds(animationTimeSecs);
                outButton.gameObject.SetActive(false);
            }

            if (inButton != null)
            {
                inButton.gameObject.SetActive(true);
                inButton.PlayFadeIn();
                yield return new WaitForSeconds(animationTimeSecs);
            }
        }

        // Sets the full alpha before creating the command in order to set the blending before tint
        // The reason is that the methods called with invoke are called before the blend is done
        public AnimatedButtonCommand CreateAnimationButtonCommand(Action<InAppProduct> method, float defaultAnimationTint = 0.2F, AnimationState customAnimation = null)
        {
            var prevAlpha = ActiveStateObject.CurrentAlpha;
            ActiveStateObject.SetAlphaToEffectedObjects(1f); // Set it to 1 because before we use createAnimationButtonCommand we already have the button seen we know this is always the active button
            // The command is built on the Active state object's game object. It is cast to
            // AnimatedButtonCommand for the dialog's enable and reset calls.
            var buttonCommand = (AnimatedButtonCommand)ActiveStateObject.gameObject.CreateAnimationButtonCommand(method, defaultAnimationTint, customAnimation);
            // Putting back the previous alpha lets a fade already in progress continue from where
            // it was.
            ActiveStateObject.SetAlphaToEffectedObjects(prevAlpha); 

            return buttonCommand;
        }
    }
}
