/*
 * Keeps a page indicator and a scroll view in step: page changes move the indicator, and indicator
 * clicks move the scroll view, each by one step. Handlers are attached in Awake and detached in
 * OnDestroy so that a destroyed bridge is not called.
 */
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Scroller
{
    public class PagerBridge : ViewModel
    {
        public ScrollView ScrollView;
        public ScrollerIndicator Indicator;

        protected override void Awake()
        {
            ScrollView.OnScrollViewPageChanged += ScrollView_OnScrollViewPageChanged;
            Indicator.OnIndicatorClick += Indicator_OnIndicatorClick;
        }

        protected override void OnDestroy()
        {
            ScrollView.OnScrollViewPageChanged -= ScrollView_OnScrollViewPageChanged;
            Indicator.OnIndicatorClick -= Indicator_OnIndicatorClick;
        }

        private void ScrollView_OnScrollViewPageChanged(object sender, GenericEventArgs<int> e)
        {
            // The event argument is taken as the page before the change, so a jump of several
            // pages still moves the indicator by one.
            var previousPageIndex = e.Argument;
            var pageIndex = ((ScrollView) sender).CurrentPage;

            if (pageIndex > previousPageIndex)
            {
                Indicator.MoveToNextIndicator();
            }
            else if (pageIndex < previousPageIndex)
            {
                Indicator.MoveToPreviousIndicator();
            }
        }

        private void Indicator_OnIndicatorClick(object sender, GenericEventArgs<int> e)
        {
            // The clicked index only sets the direction; clicking 4 while on page 1 moves one page
            // forward.
            var sign = e.Argument - ScrollView.CurrentPage;
            if (sign > 0)
            {
                ScrollView.ToNextPage();
            }
            else if (sign < 0)
            {
                ScrollView.ToPreviousPage();
            }
        }

        public void OnScrollViewPageChange(int fromPage, int toPage)
        {
            
        }
    }
}
