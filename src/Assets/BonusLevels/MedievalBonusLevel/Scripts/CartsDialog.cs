/*
 * Runs the opening cart pick: Initialize gives each cart a random rock count, and the first click
 * reveals the real total on the chosen cart and fades the rest. Two seconds later the dismiss
 * callback runs once.
 */
using System;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.Common.Scripts.ButtonTrigger;
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.MedievalBonusLevel.Scripts
{
    public class CartsDialog : MonoBehaviorBase
    {
        public GameObject Background;
        public GameObject Draker;
        public List<Cart> Carts;

        private int _totalRocks;
        private Action _onDismissCallback;
        private bool _isInputAvailable = true;

        public void Initialize(int minClicks, int maxClicks, int totalRocks, Action onDismissCallback)
        {
            _totalRocks = totalRocks;
            _onDismissCallback = onDismissCallback;

            for (var i = 0; i < Carts.Count; i++)
            {
                var cart = Carts[i];
                // The int overload of Random.Range excludes its upper bound, hence the + 1;
                // minClicks 3 and maxClicks 5 give 3, 4 or 5.
                var currentClicks = UnityEngine.Random.Range(minClicks, maxClicks + 1);
                cart.SetRocksAmount(currentClicks);
            }
        }

        public void OnCartClickCommand(int cartIndex)
        {
            if (_isInputAvailable == false)
                return;
            // The flag is never set back, so only the first cart click has any effect.
            _isInputAvailable = false;
            for (var i = 0; i < Carts.Count; i++)
            {
                var cart = Carts[i];
                var cartTrigger = cart.GetComponent<ButtonTrigger>();
                if (i == cartIndex)
                {
                    // Only the chosen cart shows _totalRocks; the others keep their random decoy
                    // counts.
                    cart.SetRocksAmount(_totalRocks);
                    cart.PlayChosenCartAnim();
                    cartTrigger.enabled = false;
                    cartTrigger.OnPointerDown(null);
                }
                else
                {
                    cartTrigger.enabled = false;
                    cart.PlayNotChosenCartAnim();
                }
            }

            Invoke("Dismiss", 2f);
        }

        private void Dismiss()
        {
            _onDismissCallback();
            _onDismissCallback = null;
        }
    }
}
