/*
 * Shows a long vertical list with a small pool of element views, recycling them as the content
 * scrolls. Initialize creates enough views to cover the visible area plus one, stacks them
 * downward, sizes the scroll range and subscribes to content moves. On each move, the top view
 * goes below the bottom once it leaves the view area, or the bottom view comes above the top, and
 * the moved view receives the matching data item. The views form a ring in which the view holding
 * data index d is slot d modulo the pool size.
 */
using System;
using System.Collections;
using cyreno.SlotsClub.Assets.Common.Scripts.Scroller.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Scroller
{
    public class DynamicScroller : ViewModel
    {
        private const float ZOrder = 0f;

        public Renderer ContentHider;
        public ScrollView ScrollView;
        public GameObject TopShadow;
        public GameObject BottomShadow;

        private IList _data;

        /// <summary>
        /// Ring of pooled views; _topElementIndex marks the slot at the top, and _topDataIndex the
        /// data item that slot shows.
        /// </summary>
        private IScrollable[] _viewElements;

        /// <summary>
        /// Captured once in Initialize, so later moves of ContentHider do not affect the visibility
        /// checks.
        /// </summary>
        private Bounds _viewBounds;

        private int _topElementIndex;
        private int _topDataIndex;

        private float _elementFullSize;
        private float _topElementPositionY;

        /// <summary>
        /// The slot just before the top in the ring; with 5 views and the top at slot 0, the bottom
        /// is slot 4.
        /// </summary>
        private int BottomElementIndex
        {
            get
            {
                var index = ((_topElementIndex + _viewElements.Length) - 1) % _viewElements.Length;
                return index;
            }
        }

        public void Initialize<T>(DynamicScrollerElement scrollerElement, IList data) where T : Component, IScrollable
        {
            var hiderBounds = ContentHider.bounds;

            // The depth is widened to 50 so that views at a different Z from the hider still count
            // as overlapping it.
            hiderBounds.size = new Vector3(hiderBounds.size.x, hiderBounds.size.y, 50f);

            _data = data;
            _viewBounds = hiderBounds;
            _topElementPositionY = 0;

            _elementFullSize = scrollerElement.ElementSize.y + scrollerElement.ElementSpacing;

            var originalBounds = hiderBounds.size;

            // One view more than fits, so a partly visible row stays covered while scrolling. For
            // example, a height of 10 with 2 + 0.5 per row gives 10 / 2.5 + 1 = 5 views, capped at
            // the data count.
            var count = (int)Math.Ceiling(originalBounds.y / _elementFullSize + 1);

            if (count > data.Count)
            {
                count = data.Count;
            }

            _viewElements = new IScrollable[count];

            for (var i = 0; i < count; i++)
            {
                var element = (GameObject)Instantiate(scrollerElement.ElementPrefab);
                element.name += i;
                element.transform.parent = ScrollView.Content;
                element.transform.localScale = new Vector3(element.transform.localScale.x * element.transform.parent.lossyScale.x,
                                                           element.transform.localScale.y * element.transform.parent.lossyScale.y,
                                                           element.transform.localScale.z * element.transform.parent.lossyScale.z);
                var viewController = element.GetComponent<T>();

                // Data index i sits at y = -i times the row size below the content origin, and
                // recycling keeps the same rule.
                var pos = new Vector3(0, _topElementPositionY - (_elementFullSize * i), ZOrder);
                viewController.ElementId = i;
                viewController.SetPosition(pos);
                viewController.UpdateData(data[i]);

                _viewElements[i] = viewController;
            }

            _topElementIndex = 0;
            _topDataIndex = _topElementIndex;

            ScrollView.MaxFlingSpeed = 2000;
            
            // If all items fit, scrolling is disabled with a zero range. Otherwise the range
            // covers the rows beyond the pool plus part of a row: 20 items, 5 views and 2.5 per
            // row give 16 * 2.5 + 1.425 = 41.425.
            if (data.Count * _elementFullSize < originalBounds.y)
            {
                ScrollView.ContentSize = 0;
                BottomShadow.SetActive(false);
            }
            else
            {
                ScrollView.ContentSize = ((data.Count - count) + 1) * _elementFullSize + _elementFullSize * 0.57f;
                BottomShadow.SetActive(true);
            }

            TopShadow.SetActive(false);

            ScrollView.Direction = ScrollViewDirection.Vertical;

            ScrollView.OnContentPositionChanged += ScrollView_OnContentPositionChanged;
        }

        /// <summary>
        /// Refreshes the views for the data indices currently shown; the list must still hold at
        /// least _topDataIndex plus the pool size items.
        /// </summary>
        public void NotifyDataSetChanged()
        {
            for (int i = _topDataIndex, count = 0; i < _topDataIndex + _viewElements.Length; i++, count++)
            {
                var viewController = _viewElements[i % _viewElements.Length];
                viewController.UpdateData(_data[i]);
            }
        }

        public void NotifyAllDeselected()
        {
            for (int i = _topDataIndex, count = 0; i < _topDataIndex + _viewElements.Length; i++, count++)
            {
                var viewController = _viewElements[i % _viewElements.Length];
                viewController.DeselectAll();
            }
        }

        public void NotifyAllSelected()
        {
            for (int i = _topDataIndex, count = 0; i < _topDataIndex + _viewElements.Length; i++, count++)
            {
                var viewController = _viewElements[i % _viewElements.Length];
                viewController.SelectAll();
            }
        }

        private void ScrollView_OnContentPositionChanged(object sender, GenericEventArgs<Vector3> eventArgs)
        {
            // The top shadow shows once the content has moved more than 1 unit, and the bottom
            // shadow shows until the content is within 1 unit of the end of the range.
            var topPos = ScrollView.Content.transform.localPosition.y > 1f;
            TopShadow.SetActive(topPos);

            var bottomPos = ScrollView.Content.transform.localPosition.y < (ScrollView.ContentSize - 1f);
            BottomShadow.SetActive(bottomPos);

            //top
            var refBounds = _viewElements[_topElementIndex].Bounds;
            var topIntersects = refBounds.Intersects(_viewBounds);

            // At most one view is moved per position change.
            if (!topIntersects)
            {
                // means we should move top one to the bottom
                var newDataIndex = _topDataIndex + 1 + _viewElements.Length - 1;

                if (newDataIndex < 0 || newDataIndex >= _data.Count)
                {
                    return;
                }

                ++_topDataIndex;
                var localTopPos = new Vector3(0, _topElementPositionY - (_elementFullSize * newDataIndex), 0);
                _viewElements[_topElementIndex].SetPosition(localTopPos);

                // The former top view becomes the new bottom slot, so BottomElementIndex now names
                // it and it receives the new item.
                _topElementIndex = (_topElementIndex + 1) % _viewElements.Length;

                var viewController = _viewElements[BottomElementIndex];
                viewController.UpdateData(_data[newDataIndex]);
            }
            else
            {
                var bottomIntersects = _viewElements[BottomElementIndex].Bounds.Intersects(_viewBounds);
                // This branch runs only while the top view is visible: once the bottom view is off
                // view and the list is not at its start, it moves above the top and takes the
                // previous item.
                if (!bottomIntersects && _topDataIndex != 0)
                {
                    // means we should move bottom one to the top
                    --_topDataIndex;

                    if (_topDataIndex < 0 || _topDataIndex >= _data.Count)
                    {
                        return;
                    }

                    var localBottomPos = new Vector3(0, _topElementPositionY - (_elementFullSize * _topDataIndex), 0);

                    _viewElements[BottomElementIndex].SetPosition(localBottomPos);

                    _topElementIndex = BottomElementIndex;
                    _viewElements[_topElementIndex].UpdateData(_data[_topDataIndex]);
                }
            }
        }
    }

    /// <summary>
    /// Immutable description of the pooled element: the prefab to clone, its size and the gap
    /// between rows; Initialize reads only the size's Y for row height.
    /// </summary>
    public class DynamicScrollerElement
    {
        public DynamicScrollerElement(GameObject elementPrefab,
                                      Vector3    elementSize,
                                      float      elementSpacing)
        {
            ElementPrefab  = elementPrefab;
            ElementSize    = elementSize;
            ElementSpacing = elementSpacing;
        }

        public GameObject ElementPrefab { get; private set; }
        public Vector3 ElementSize { get; private set; }
        public float ElementSpacing { get; private set; }
    }
}
