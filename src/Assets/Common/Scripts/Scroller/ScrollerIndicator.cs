/*
 * Builds a centred horizontal row of page indicators: one empty-indicator instance per element, a
 * single full indicator that marks the current element, and a collider-only object behind the row.
 * InitializeScrollerIndicator must run first, because the move methods index into the objects it
 * creates. Clicking an empty indicator raises OnIndicatorClick with that indicator's index.
 * MoveToNextIndicator and MoveToPreviousIndicator step the current index within range and animate
 * the full indicator onto its new slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Extensions;
using cyreno.SlotsClub.Common.U3D.Helpers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Scroller
{
    public class ScrollerIndicator : MonoBehaviorBase
    {
        public GameObject IndicatorFullPrefab;
        public GameObject IndicatorEmptyPrefab;

        public float SpacingFactor = 1;

        private List<GameObject> _indicators;
        private GameObject _fullIndicator;
        private int _curIndicatorIndex;
        private int _elementCount;
        private float _indicatorPositionsSpread;
        private float _indicatorSpacing;
        private Vector3 _indicatorInitialPos;
        private Vector3 _newIndicatorPosition;

        /// <summary>
        /// Starts with a no-op handler, so subscribers can be added and removed without null
        /// handling.
        /// </summary>
        private EventHandler<GenericEventArgs<int>> _onIndicatorClick = (sender, args) => { };
        public event EventHandler<GenericEventArgs<int>> OnIndicatorClick
        {
            add { _onIndicatorClick += value; }
            remove { _onIndicatorClick -= value; }
        }

        /// <summary>
        /// Counts of zero or less do nothing; an initial index at or past the count falls back to
        /// 0.
        /// </summary>
        public void InitializeScrollerIndicator(int elementCount, int initialIndicatorPosition = 0)
        {
            if (elementCount <= 0)
            {
                return;
            }

            if (initialIndicatorPosition >= elementCount)
            {
                initialIndicatorPosition = 0;
            }

            _elementCount = elementCount;
            _curIndicatorIndex = initialIndicatorPosition;

            InitIndicators();
            MoveIndicator();
        }

        /// <summary>
        /// The measured width feeds every later step, and the empty indicators must exist before
        /// the full indicator and the collider are built, since both read their positions.
        /// </summary>
        private void InitIndicators()
        {
            float singleElementWidth = GetSingleElementWidth();
            InitializeIndicatorVariables(singleElementWidth);
            InitializeEmptyIndicators(singleElementWidth);
            InitializeFullIndicator();
            InitializeInputBlocker(singleElementWidth);
        }

        private void InitializeInputBlocker(float elementWidth)
        {
            //Responsible for touch input
            GameObject touchInputHandler = new GameObject();

            // Row span plus one element width of margin on each side: width 20, spacing 20 and 4
            // elements give 80 + 60 + 40 = 180, with a height of 40.
            float touchInputHandlerSize = elementWidth * _elementCount + _indicatorSpacing * (_elementCount - 1) + elementWidth * 2;
            touchInputHandler.transform.parent = transform;
            BoxCollider inputHandlerCollider = touchInputHandler.AddComponent<BoxCollider>();
            inputHandlerCollider.size = new Vector3(touchInputHandlerSize, elementWidth * 2, 1);
            touchInputHandler.name = "Input Handler";

            float averageX = _indicators.Select(i => i.transform.localPosition.x).GetAverage();
            // Centred on the mean local x of the indicators, at local z 1.
            touchInputHandler.transform.localPosition = new Vector3(averageX, 0, 1);
            // Given a command with an empty action.
            touchInputHandler.CreateCommand(() => {});
        }

        private void InitializeIndicatorVariables(float elementWidth)
        {
            _indicatorSpacing = elementWidth * SpacingFactor;
            // The centre-to-centre step is width + spacing, e.g. width 20, factor 1 and 4 elements
            // give a step of 40 and a spread of 120, so the first indicator sits 60 left of this
            // object.
            _indicatorPositionsSpread = (_elementCount - 1) * (_indicatorSpacing + elementWidth);
            _indicatorInitialPos = new Vector3(transform.position.x - _indicatorPositionsSpread * 0.5f,
                                               transform.position.y,
                                               transform.position.z);
        }

        private void InitializeEmptyIndicators(float elementWidth)
        {
            _indicators = new List<GameObject>();
            for (int i = 0; i < _elementCount; i++)
            {
                Vector3 newIndicatorPos = new Vector3(_indicatorInitialPos.x + (_indicatorSpacing + elementWidth) * i,
                                                           transform.position.y,
                                                           transform.position.z);
                
 
                // Instantiated at a world position and parented afterwards; Unity keeps the world
                // position when the parent is set.
                GameObject indicatorEmpty = (GameObject)Instantiate(IndicatorEmptyPrefab, newIndicatorPos, transform.rotation);
                indicatorEmpty.layer = gameObject.layer;
                // Per-iteration copy, so each click callback reports its own index rather than the
                // loop's final value.
                int index = i;
                IDelegateCommand newCommand = indicatorEmpty.CreateCommand(() =>
                {
                    if (_onIndicatorClick != null)
                    {
                        _onIndicatorClick(this, new GenericEventArgs<int>(index));
                    }
                });

                indicatorEmpty.transform.parent = transform;
                _indicators.Add(indicatorEmpty);
            }
        }

        private void InitializeFullIndicator()
        {
            Vector3 indicatorNewPosition;
            Vector3 firstIndicatorPos = _indicators[0].transform.localPosition;
            indicatorNewPosition = new Vector3(firstIndicatorPos.x,
                                               transform.localPosition.y,
                          
                                               -1);
            // Placed over the first slot at local z -1; MoveIndicator then sets its actual
            // position.
            _fullIndicator = (GameObject) Instantiate(IndicatorFullPrefab);
            _fullIndicator.transform.parent = transform;
            _fullIndicator.transform.localPosition = indicatorNewPosition;
            _fullIndicator.layer = gameObject.layer;
        }

        private float GetSingleElementWidth()
        {
            // A temporary instance is measured and destroyed; the prefab needs a MeshFilter, and
            // the width is the mesh bounds x times the instance's local x scale.
            GameObject indicatorEmpty = (GameObject)Instantiate(IndicatorEmptyPrefab);
            float elementWidth;
            Bounds bounds = indicatorEmpty.GetComponent<MeshFilter>().mesh.bounds;
            var size = bounds.size;
            elementWidth = size.x*indicatorEmpty.transform.localScale.x;
            Destroy(indicatorEmpty);
            return elementWidth;
        }

        public void MoveToNextIndicator()
        {
            // No wrap-around; at either end these calls do nothing.
            if (_curIndicatorIndex + 1 >= _elementCount)
            {
                return;
            }

            _curIndicatorIndex++;
            MoveIndicator();
        }

        public void MoveToPreviousIndicator()
        {
            if (_curIndicatorIndex - 1 < 0)
            {
                return;
            }

            _curIndicatorIndex--;
            MoveIndicator();
        }

        private void MoveIndicator()
        {
            // The target is the current slot, one unit lower in local z.
            _newIndicatorPosition = new Vector3(_indicators[_curIndicatorIndex].transform.localPosition.x,
                                                _indicators[_curIndicatorIndex].transform.localPosition.y,
                                                _indicators[_curIndicatorIndex].transform.localPosition.z - 1);
            // Shrinks the full indicator to 0.1 scale over 0.2 s, then grows it back to the empty
            // indicators' scale over 0.4 s.
            UnityAnimationHelper.CreateAnimHelper().BeginAnimationPipeline(_fullIndicator)
                .AddScaleAnimation(new Vector3(0.1f, 0.1f, 0), 0.2f)
                .AddScaleAnimation(_indicators[0].transform.localScale, 0.4f, -65)
                .EndAnimationPipeline()
                .PlayAnim();

            // The jump is delayed 0.2 s to match the shrink. Invoke finds the method by name, so
            // renaming SetIndicatorToNewPosition breaks it. Later calls overwrite the target, so a
            // pending jump uses the newest one.
            Invoke("SetIndicatorToNewPosition", 0.2f);
        }

        private void SetIndicatorToNewPosition()
        {
            _fullIndicator.transform.localPosition = _newIndicatorPosition;
        }
    }
}
