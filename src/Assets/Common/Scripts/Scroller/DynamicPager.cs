/*
 * Pages through a data list using only two page views, alternating them as the scroll view changes
 * page. Initialize places both pages side by side under the scroll view content and shows item 0
 * on the first. Each page change then hands the other view the data for ScrollView.CurrentPage and
 * moves it to that page's X position.
 */
using System.Collections;
using cyreno.SlotsClub.Assets.Common.Scripts.Scroller.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Scroller
{
	public class DynamicPager : ViewModel
	{
        public ScrollView ScrollView;

        private IScrollable _currentPage;
        private IScrollable _firstPage;
        private IScrollable _secondPage;

        private IList _data;

        private float _pageDistance;

	    /// <summary>
	    /// Requires a non-empty list, since item 0 is read at once; the second page gets no data
	    /// until the first page change.
	    /// </summary>
	    public void Initialize<T>(T firstPage, T secondPage, IList data, float pageDistance) where T: Component, IScrollable
	    {
	        _firstPage = firstPage;
	        _secondPage = secondPage;
	        _data = data;

            _pageDistance = pageDistance;

	        _currentPage = _firstPage;

            firstPage.transform.parent = ScrollView.Content;
            firstPage.transform.localPosition = new Vector3(0, 0, 0);
            firstPage.UpdateData(data[0]);

            secondPage.transform.parent = ScrollView.Content;
            secondPage.transform.localPosition = new Vector3(pageDistance, 0, 0);
            
            ScrollView.MakePaged(data.Count, pageDistance);
            ScrollView.OnScrollViewPageChanged += ScrollViewOnOnScrollViewPageChanged;
	    }
        
        /// <summary>
        /// Uses the scroll view's current page rather than the event argument; with a page distance
        /// of 800, page 3 is placed at x = 2400.
        /// </summary>
        private void ScrollViewOnOnScrollViewPageChanged(object sender, GenericEventArgs<int> genericEventArgs)
        {
            var pageId = ScrollView.CurrentPage;
            var page = GetNextPage();

            page.UpdateData(_data[pageId]);
            page.SetPosition(new Vector3(_pageDistance * pageId, 0, 0));
        }
         
        private IScrollable GetNextPage()
        {
            if (ReferenceEquals(_currentPage, _firstPage))
            {
                _currentPage = _secondPage;
                return _secondPage;
            }

            _currentPage = _firstPage;
            return _firstPage;
        }
	}
}
