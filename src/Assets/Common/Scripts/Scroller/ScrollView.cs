/*
 * Moves a Content transform along one axis in response to pointer input from an IInputDispatcher,
 * adding momentum, elastic overscroll and optional paging. The input callbacks track the drag and
 * record per-frame speed samples. On release, the averaged speed becomes a fling, or in paged mode
 * it decides whether to switch page. Update then either coasts and decelerates the content, or
 * runs a spring-like return whenever the content lies outside the [min, max] bounds derived from
 * _anchorPoint and ContentSize. Paging moves _anchorPoint to page * -pageDistance, so the bounds
 * follow the current page and the return animation slides the content onto it. Every content move
 * goes through PositionContentAt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Extensions;

using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;

using BRIRENEX.Common.Logger.Base;

using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Scroller
{
    public class ScrollView : ViewModel, IInputListener
    {
        #region Fields
        /// <summary>
        /// Raised by SwitchPage only when a page change is kept; the argument is the page index
        /// before the switch, not the new one.
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> OnScrollViewPageChanged;
        /// <summary>
        /// Raised by PositionContentAt with the new local position, only when the position actually
        /// changed.
        /// </summary>
        public event EventHandler<GenericEventArgs<Vector3>> OnContentPositionChanged;

        /// <summary>
        /// Ring buffer of the last MouseSpeedSampleCount per-frame drag speeds (units per second
        /// along the scroll axis); they are averaged on release to get the fling speed.
        /// </summary>
        private readonly List<float> _mouseSpeeds = new List<float>();
        private int _pagesCount = 1;
        private const int MouseSpeedSampleCount = 2;
        /// <summary>
        /// Base deceleration in units per second squared; Update scales it up for fast or
        /// overscrolled motion and also derives its stop thresholds from it.
        /// </summary>
        private const float Decceleration = 800;
        private Vector2 _activeTouchTouchOrigin;
        private Vector2 _activeTouchSelfOrigin;
        private Vector2 _previousUpdateTouchPos;
        private int _currentMousePosIndex;
        /// <summary>
        /// Page at touch start; SwitchPage refuses to move more than one page away from it within a
        /// single drag.
        /// </summary>
        private int _currentDragInitialPage;
        /// <summary>
        /// Set to the absolute peak offset when a return starts, so return speeds scale with how
        /// far the content overshot.
        /// </summary>
        private float _rubberBandReturnAcceleration;
        private float _speed;
        /// <summary>
        /// Speed at release; Update brakes against this sign rather than the sign of the current
        /// speed.
        /// </summary>
        private float _flingSpeed;
        /// <summary>
        /// Signed overshoot when the return started; it is the 100% reference for the completion
        /// fraction in HandleReturningFromRubberBand.
        /// </summary>
        private float _currentRubberbandPeakOffset;
        /// <summary>
        /// Position of the current page along the scroll axis (page * -pageDistance in paged mode);
        /// both bounds are measured from it.
        /// </summary>
        private float _anchorPoint;
        private float _pageDistance;
        private bool _isTouchDown;
        private bool _activeTouchPassedThreshold;
        private bool _animatingRubberBandReturn;
        private bool _isPaged;

        private const float FlingSpeedFactor = 0.9f;
        /// <summary>
        /// Fraction of a page the content must be pulled past its bound during a drag before the
        /// page switches.
        /// </summary>
        private const float NextPageDragNotificationThreshold = 0.5f;
        private const float RubberBandReturnTime = 0.08f;
        private const float RubberBandReturnSnapiness = 5.0f;
        /// <summary>
        /// Movement a touch must exceed before dragging starts, e.g. 19.2 units on a 1920-wide
        /// screen for a horizontal view; the check uses the full 2D distance.
        /// </summary>
        private const float TouchMovementThresholdScreenPercentage = 0.01f;
        /// <summary>
        /// Minimum drag distance, in input position units, from touch start to release for a fling
        /// to switch the page.
        /// </summary>
        private const float FlingDistanceCoefficient = 40;
        #endregion

        #region Properties
        public ScrollViewDirection Direction { get; set; }

        /// <summary>
        /// Cap on release speed; faster flings are set to 90% of it (7200 with the default 8000).
        /// </summary>
        public int MaxFlingSpeed = 8000;

        public Transform Content;

        /// <summary>
        /// Scroll range beyond the anchor: horizontal bounds are [anchor - ContentSize, anchor],
        /// vertical ones [anchor, anchor + ContentSize].
        /// </summary>
        public float ContentSize;

        public int CurrentPage
        {
            get { return _currentPage; }
        }

        private int _currentPage;

        /// <summary>
        /// Signed distance the content currently lies outside its bounds, 0 when inside.
        /// </summary>
        public float ContentOffset
        {
            get { return GetRubberBandOffset(GetPositionInVector(Content.localPosition)); }
        }
        #endregion

        #region Constructor
        public ScrollView()
        {
        }
        #endregion

        #region MonoBehavior
        /// <summary>
        /// Registers with the dispatcher while enabled; OnDisable and OnDestroy both unregister.
        /// </summary>
        protected override void OnEnable()
        {
            IInputDispatcher inputDispatcher = Resolve<IInputDispatcher>();
            inputDispatcher.AddListener(this);
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            IInputDispatcher inputDispatcher = Resolve<IInputDispatcher>();
            inputDispatcher.RemoveListener(this);
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            // Only the page-changed subscribers are dropped here.
            OnScrollViewPageChanged = null;
            IInputDispatcher inputDispatcher = Resolve<IInputDispatcher>();
            inputDispatcher.RemoveListener(this);
            base.OnDestroy();
        }
        #endregion

        #region Interface
        /// <summary>
        /// Uses this object's collider width, truncated to an int, as the page distance.
        /// </summary>
        public void MakePaged(GameObject[] pages, int initialPage)
        {
            MakePaged(pages, initialPage, (int)GetBounds().size.x);
        }

        /// <summary>
        /// Reparents every page under Content at pageDistance spacing, then jumps the content to
        /// the initial page and anchors the bounds there. An empty or null array returns early and
        /// leaves _isPaged unchanged.
        /// </summary>
        public void MakePaged(GameObject[] pages, int initialPage, float pageDistance)
        {
            _pageDistance = pageDistance;
            _pagesCount = pages != null ? pages.Length : 0;

            if (_pagesCount == 0)
            {
                return;
            }

            for (int i = 0; i < _pagesCount; i++)
            {
                Transform page = pages[i].transform;
                page.parent = Content;
                // Pages are laid out on local x even for a vertical view.
                page.localPosition = new Vector3(pageDistance * i, 0, 0);
            }

            _isPaged = true;

            _currentPage = initialPage;
            // Page 2 with distance 1000 puts the content at -2000, so page 2 sits at the content's
            // origin.
            PositionContentAt(_currentPage * -_pageDistance);
			
			_anchorPoint = _currentPage * -_pageDistance;
        }

        /// <summary>
        /// Sets only the count and the distance; the current page, the anchor and the content
        /// position are left as they are. A negative count becomes 0, which skips enabling paging.
        /// </summary>
        public void MakePaged(int pagesCount, float pageDistance)
        {
            _pageDistance = pageDistance;
            _pagesCount = pagesCount >= 0 ? pagesCount : 0;

            if (_pagesCount == 0)
            {
                return;
            }

            _isPaged = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Moves the content by this frame's drag delta, while judging the overshoot from where the
        /// whole drag since touch start would place the content.
        /// </summary>
        private void OnInputOngoing(Vector2 pos)
        {
            Vector2 dragChange = pos - _previousUpdateTouchPos;
            _previousUpdateTouchPos = pos;
            Vector2 posChanged = pos - _activeTouchTouchOrigin;
            float oldPosInVector = GetPositionInVector(_activeTouchSelfOrigin + posChanged);
            var rubberbandOffset = GetRubberBandOffset(oldPosInVector);
            // Example with ContentSize 0 and pageDistance 1000 on page 2 (anchor -2000): dragging
            // to -1400 gives offset 600 and part 0.6, so the view switches to page 1. Toward an
            // existing page the drag is never damped; otherwise the step is scaled by 1 - part,
            // stopping at a full page.
            if (rubberbandOffset != 0) // pulling pages
            {
                float offsetPart = Mathf.Abs(rubberbandOffset) / _pageDistance;

                // if statements order is important
                if (_isPaged && IsOffsetTowardsAnotherPage(rubberbandOffset))
                {
                    if (offsetPart >= NextPageDragNotificationThreshold)
                    {
                        SwitchPage(rubberbandOffset);
                    }
                }
                else // pull breaks elasticity
                {
                    offsetPart = 1 - offsetPart;
                    offsetPart = Mathf.Clamp01(offsetPart);
                    dragChange *= offsetPart;
                }
            }

            // The speed sample is this frame's axis drag divided by the frame time.
            RegisterMouseSpeed(GetPositionInVector(dragChange) / Time.deltaTime);
            // Applied relative to the current position, so the damping affects only this frame's
            // step.
            PositionContentAt(GetPositionInVector(Content.localPosition + (Vector3)dragChange));
        }

        private bool IsOffsetTowardsAnotherPage(float offset)
        {
            float offsetSign = Mathf.Sign(offset);
            // A positive offset means pulled past the maximum, toward the previous page, so a
            // lower page must exist; a negative offset needs a higher one.
            return (offsetSign > 0 && _currentPage > 0 || offsetSign < 0 && _currentPage < _pagesCount - 1);
        }

        /// <summary>
        /// Writes at the ring index and wraps it at MouseSpeedSampleCount, so at most two samples
        /// are kept.
        /// </summary>
        private void RegisterMouseSpeed(float speed)
        {
            if (_currentMousePosIndex >= _mouseSpeeds.Count)
            {
                _mouseSpeeds.Add(speed);

            }
            else
            {
                _mouseSpeeds[_currentMousePosIndex] = speed;
            }

            ++_currentMousePosIndex;
            if (_currentMousePosIndex >= MouseSpeedSampleCount)
            {
                _currentMousePosIndex = 0;
            }
        }
        #endregion

        #region IInputListener impl
        /// <summary>
        /// Stops any coasting or return animation and records where both the touch and the content
        /// started; always returns false.
        /// </summary>
        public bool OnInputBegan(Vector2 pos)
        {
            _speed = 0.0f;
            _mouseSpeeds.Clear();

            _isTouchDown = true;
            _animatingRubberBandReturn = false;
            _previousUpdateTouchPos = pos;
            _activeTouchTouchOrigin = pos;
            _activeTouchSelfOrigin = Content.localPosition;
            _currentDragInitialPage = _currentPage;
            _activeTouchPassedThreshold = false;

            return false;
        }

        public bool OnInputMoved(Vector2 position)
        {
            // Until the touch passes the threshold the content does not move; the call that first
            // crosses it returns true and also leaves the content in place.
            if (!_activeTouchPassedThreshold)
            {
                float screenDimensionSize = (Direction == ScrollViewDirection.Horizontal) ? Screen.width : Screen.height;
                float thresholdSize = TouchMovementThresholdScreenPercentage * screenDimensionSize;
                if (Vector2.Distance(_activeTouchTouchOrigin, position) > thresholdSize)
                {
                    _activeTouchPassedThreshold = true;
                    return true;
                }
                return false;
            }
            OnInputOngoing(position);

            return false;
        }

        public void OnInputStationary(Vector2 position)
        {
            OnInputOngoing(position);
        }

        public void OnInputEnded(Vector2 pos)
        {
            _isTouchDown = false;

            // With no samples, as when released before any drag frame, there is no fling.
            if (_mouseSpeeds.Count > 0)
            {
                _speed = _mouseSpeeds.GetAverage();
                float absSpeed = Mathf.Abs(_speed);
                if (absSpeed > MaxFlingSpeed)
                {
                    // Example: an average of -9500 with the default cap becomes -7200.
                    _speed = (float) MaxFlingSpeed*Mathf.Sign(_speed)*FlingSpeedFactor;
                }
            }
            else
            {
                _speed = 0;
            }

            _flingSpeed = _speed;
            float flingSpeed = Mathf.Abs(_flingSpeed);

            if (_isPaged && flingSpeed > 0)
            {
                float dragCoordDelta = GetPositionInVector(pos - _activeTouchTouchOrigin);
                bool isDragSignSame = Math.Sign(dragCoordDelta) == Math.Sign(_flingSpeed);
                // A release switches page only if the drag exceeds 40 units and either points the
                // same way as the fling or follows a switch already made during this drag;
                // SwitchPage still limits the result to one page from the drag's start.
                if (isDragSignSame || _currentDragInitialPage != _currentPage)
                {
                    if (Math.Abs(dragCoordDelta) > FlingDistanceCoefficient)
                    {
                        SwitchPage(_flingSpeed);
                    }
                }

            }
            _mouseSpeeds.Clear();

            float currentPosition = GetPositionInVector(Content.localPosition);
            float rubberbandOffset = GetRubberBandOffset(currentPosition);
            // Paged views never coast: the speed is zeroed and the return animation carries the
            // content to the current page's anchor; with no overshoot it ends on its first frame.
            if (_isPaged)
            {
                _animatingRubberBandReturn = true;
                _currentRubberbandPeakOffset = rubberbandOffset;
                _rubberBandReturnAcceleration = Mathf.Abs(_currentRubberbandPeakOffset);
                _speed = 0;
            }
        }
        #endregion

        #region ...
        /// <summary>
        /// The return animation runs first, coasting logic applies only when neither touching nor
        /// returning, and the last line moves the content by the speed every frame.
        /// </summary>
        protected void Update()
        {
            if (_animatingRubberBandReturn)
            {
                HandleReturningFromRubberBand();
            }

            if (!_isTouchDown && !_animatingRubberBandReturn)
            {
                float rubberBandOffset = GetRubberBandOffset(GetPositionInVector(Content.localPosition));
                if (_speed != 0.0f)
                {
                    // Example in bounds: speed 2000 gives decel 2000/800*1.5 = 3.75, so at 0.02 s
                    // per frame the speed drops by 800*0.02*3.75 = 60, to 1940. Overshooting
                    // multiplies the braking by 12, and in-bounds speeds under 560 brake slightly
                    // less.
                    float decel = 1;
                    if (Mathf.Abs(_speed) > Decceleration)
                    {
                        decel = Mathf.Abs(_speed) / Decceleration * 1.5f;
                    }
                    if (rubberBandOffset != 0)
                    {
                        decel *= 12;
                    }
                    else if (Mathf.Abs(_speed) < (Decceleration * 0.7))
                    {
                        decel /= 1.1f;
                    }

                    float newSpeed = _speed - Decceleration * Mathf.Sign(_flingSpeed) * Time.deltaTime * decel;
                    // Braking never reverses the direction; a sign change stops the content.
                    if (Math.Sign(newSpeed) != Math.Sign(_speed))
                    {
                        newSpeed = 0;
                    }

                    _speed = newSpeed;
                }

                // Outside the bounds, coasting stops below 240 and hands over to the return
                // animation; inside, it stops below 1. This also starts a return when the anchor
                // moved under resting content, as after ToNextPage.
                float threshold = rubberBandOffset != 0 ? (Decceleration * 0.3f) : 1f;
                if (Mathf.Abs(_speed) < threshold)
                {
                    _speed = 0;

                    if (rubberBandOffset != 0)
                    {
                        _animatingRubberBandReturn = true;
                        _currentRubberbandPeakOffset = rubberBandOffset;
                        _rubberBandReturnAcceleration = Mathf.Abs(_currentRubberbandPeakOffset);
                    }
                }
            }//isTOUCH END

            // Runs even while touching, where the speed is 0 after OnInputBegan.
            PositionContentAt(GetPositionInVector(Content.localPosition) + _speed * Time.deltaTime);
        }

        /// <summary>
        /// Signed overshoot of a position: positive above the maximum, negative below the minimum,
        /// 0 in range.
        /// </summary>
        private float GetRubberBandOffset(float position)
        {
            float maxPosition = GetMaxPosition();
            float minPosition = GetMinPosition();

            float offset = 0;
            if (position > maxPosition)
            {
                offset = position - maxPosition;
            }
            else if (position < minPosition)
            {
                offset = position - minPosition;
            }

            return offset;
        }

        /// <summary>
        /// Drives the content back toward the bound it overshot by setting _speed each frame;
        /// Update applies that speed.
        /// </summary>
        private void HandleReturningFromRubberBand()
        {
            // find the new direction of the back swipe
            float rubberOffset = GetRubberBandOffset(GetPositionInVector(Content.localPosition));
            float rubberOffsetSign = -Math.Sign(_currentRubberbandPeakOffset);
            float rubberOffsetAbs = Mathf.Abs(rubberOffset);
            // Completion fraction: an overshoot of 300 at start and 90 now gives 0.7.
            float completedPercentageOfBackSwipe = 1 - (rubberOffsetAbs / Mathf.Abs(_currentRubberbandPeakOffset));

            // 1: completion
            // 2: the current direction differs from the initial
            // 3: the swipe is almost inside its bounds
            bool isBackSwipeFinished = (rubberOffset == 0 || rubberOffsetSign != -Math.Sign(rubberOffset) || completedPercentageOfBackSwipe >= 0.995f);

            // 1: the swipe is almost inside its bounds
            bool isBackSwipeAlmostFinished = completedPercentageOfBackSwipe >= 0.7f;

            // Done when back in range, when the content has crossed to an overshoot on the other
            // side, or at 99.5%: stops and places the content exactly on the bound it was
            // returning to (the minimum when moving in the positive direction).
            if (isBackSwipeFinished)
            {
                _animatingRubberBandReturn = false;
                _speed = 0;
                PositionContentAt(rubberOffsetSign > 0 ? GetMinPosition() : GetMaxPosition());
            }
            else if (!isBackSwipeAlmostFinished)
            {
                // Below 70% the speed grows by |peak|/0.08 per second and never drops under
                // 5*|peak|, e.g. at least 1500 for a peak of 300.
                _speed += rubberOffsetSign * Time.deltaTime * _rubberBandReturnAcceleration / RubberBandReturnTime;

                float threshold = _rubberBandReturnAcceleration * RubberBandReturnSnapiness;
                if (Mathf.Abs(_speed) < threshold)
                {
                    _speed = threshold * rubberOffsetSign;
                }
            }
            else // swipe is almost finished
            {
                // Over the last 30% the speed eases off: with x = remaining fraction / 0.3, the
                // factor is clamp(x*x + x + 0.2, 0.2, 1). At 85% complete x = 0.5, giving factor
                // 0.95 and speed 2*300*0.95 = 570 for a 300 peak; near the end the speed
                // approaches 0.2*2*300 = 120.
                float interpolationPos = (1 - completedPercentageOfBackSwipe) / 0.3f;
                interpolationPos *= interpolationPos + 1;
                interpolationPos += 0.2f;
                interpolationPos = Mathf.Clamp(interpolationPos, 0.2f, 1);
                _speed = 2.0f * _rubberBandReturnAcceleration * interpolationPos * rubberOffsetSign;
            }
        }

        private float GetMaxPosition()
        {
            return Direction == ScrollViewDirection.Horizontal ? _anchorPoint : (ContentSize + _anchorPoint);
        }

        private float GetMinPosition()
        {
            return Direction == ScrollViewDirection.Horizontal ? (-ContentSize + _anchorPoint) : _anchorPoint;
        }

        /// <summary>
        /// Resets the drag start so the one-page limit counts from here; the content then slides
        /// over because Update sees an overshoot against the new anchor.
        /// </summary>
        public void ToNextPage()
        {
            _currentDragInitialPage = CurrentPage;
            SwitchPage(-1);
        }

        public void ToPreviousPage()
        {
            _currentDragInitialPage = CurrentPage;
            SwitchPage(1);
        }

        /// <summary>
        /// A negative direction moves to the next page and a positive one to the previous page,
        /// clamped to the page range; zero leaves the page unchanged.
        /// </summary>
        private void SwitchPage(float direction)
        {
            int initialPage = _currentPage;

            if (direction < 0)
            {
                _currentPage++;

                if (_currentPage >= _pagesCount)
                {
                    _currentPage = _pagesCount - 1;
                }
            }
            else if (direction > 0)
            {
                _currentPage--;

                if (_currentPage < 0)
                {
                    _currentPage = 0;
                }
            }

            if (initialPage != _currentPage)
            {
                // A move more than one page from the drag start is undone without raising the
                // event.
                int pageDifference = Mathf.Abs(_currentDragInitialPage - _currentPage);
                if (pageDifference > 1) // do not change page to the far page
                {
                    _currentPage = initialPage;
                }
                else
                {
                    // Subscriber exceptions are logged instead of propagating into input handling
                    // or Update.
                    try
                    {
                        if (OnScrollViewPageChanged != null)
                        {
                            OnScrollViewPageChanged(this, new GenericEventArgs<int>(initialPage));
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogException(LogOperationType.Trace, "At ScrollView: at SwitchPage: exception: ", ex);
                    }
                }
            }

			// Recomputed even when the page did not change.
			_anchorPoint = _currentPage * -_pageDistance;
        }

        private float GetPositionInVector(Vector3 vector)
        {
            return (Direction == ScrollViewDirection.Horizontal) ? vector.x : vector.y;
        }

        /// <summary>
        /// Writes only the scroll-axis coordinate; Unity's Vector3 inequality is approximate, so
        /// negligible moves neither assign the position nor raise the event.
        /// </summary>
        private void PositionContentAt(float position)
        {
            Vector3 oldContentPos = Content.localPosition;
            if (Direction == ScrollViewDirection.Horizontal)
            {
                oldContentPos.x = position;
            }
            else
            {
                oldContentPos.y = position;
            }

            if (oldContentPos != Content.localPosition)
            {
                Content.localPosition = oldContentPos;
                if (OnContentPositionChanged != null)
                {
                    OnContentPositionChanged(this, new GenericEventArgs<Vector3>(oldContentPos));
                }
            }
        }

        /// <summary>
        /// A cancel is handled like a release, so fling and page snapping still apply.
        /// </summary>
        public void OnInputCanceled(Vector2 position)
        {
            OnInputEnded(position);
        }
        #endregion

        /// <summary>
        /// World-space bounds of this object's collider; used by the MakePaged overload that takes
        /// no distance.
        /// </summary>
        public Bounds GetBounds()
        {
            return collider.bounds;
        }
    }
}
