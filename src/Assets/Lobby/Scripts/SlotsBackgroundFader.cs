/*
 * Fades the background's sprite pieces by scroll offset while the scroll view is on page 2, and
 * sets them fully visible or fully hidden on other pages.
 */
using System;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.Common.Scripts.Scroller;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Lobby.Scripts
{
    class SlotsBackgroundFader : MonoBehaviour
    {
        public ScrollView ScrollView;
        public GameObject BackgroundToFade;
        private IEnumerable<SpriteRenderer> _ninepatchPieces;

        private void Awake()
        {
            // Update runs only while page 2 is current, and the page-change handler below switches
            // it.
            enabled = false;

            _ninepatchPieces = BackgroundToFade.GetComponentsInChildren<SpriteRenderer>();
            ScrollView.OnScrollViewPageChanged += (sender, args) =>
            {
                enabled = ScrollView.CurrentPage == 2;
                if (!enabled)
                {
                    // set alpha to 0 or 1 depending on scroll view page.
                    var alpha = Convert.ToSingle(ScrollView.CurrentPage > 2 ? 0 : 1);
                    // Pages below 2 get alpha 1, and pages above 2 get 0.
                    UpdateAlpha(alpha);
                }
            };
        }

        private void UpdateAlpha(float alpha)
        {
            foreach (var piece in _ninepatchPieces)
            {
                var color = piece.color;
                color.a = alpha;
                piece.color = color;
            }
        }

        private void Update()
        {
            float offsetFromCenter = ScrollView.ContentOffset;

            // We shift to the right, no fade needed yet
            if (offsetFromCenter > 0)
            {
                return;
            }

            // Calculate the alpha of the background as we shift to the left
            var absFrameOffsetFromCenter = Mathf.Abs(offsetFromCenter);
            // Alpha falls linearly with leftward offset: a bounds width of 20 gives a half width
            // of 10, so an offset of -4 gives 0.6 and -10 gives 0, and larger offsets go below 0.
            var currentSlotFadeAlpha = 1f - absFrameOffsetFromCenter / ((ScrollView.GetBounds().size.x) * 0.5f);
            UpdateAlpha(currentSlotFadeAlpha);
        }
    }
}
