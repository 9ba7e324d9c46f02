/*
 * Animates the experience bar by scaling this transform's x between 0 and 1, keeping y and z as
 * they were in Awake. UpdateUserExperience sets a target ratio and restarts the timer, and Update
 * then lerps from the last reached scale to that target over ChangeTime seconds. On a level-up it
 * first lerps to a full bar and then runs again from there down to the new ratio.
 */
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.TopBar.Scripts
{
    public class ExperienceBarFill : MonoBehaviorBase
    {
        #region Public members

        /// <summary>
        /// Seconds per lerp run; a level-up takes two runs.
        /// </summary>
        public float ChangeTime = 1f;

        #endregion

        #region Private members

        private Vector3 _lerpFromVector = Vector3.zero;
        private Vector3 _lerpToVector = Vector3.zero;
        private float _currentXpValue;
        private bool _isExpUpdating;
        private bool _isLevelUp;
        private float _newXpValue;
        private float _timer;

        #endregion

        #region Protected methods

        protected override void Awake()
        {
            base.Awake();

            // Only x is animated, so y and z are copied from the starting scale and Lerp leaves
            // them unchanged.
            _lerpFromVector.y = transform.localScale.y;
            _lerpFromVector.z = transform.localScale.z;
            _lerpToVector.y = transform.localScale.y;
            _lerpToVector.z = transform.localScale.z;
        }

        protected void Update()
        {
            if (_isExpUpdating)
            {
                // e.g. ChangeTime 1 and timer 0.25 give t 0.25, a quarter of the way to the
                // target.
                float t = _timer/ChangeTime;
                if (t < 1f)
                {
                    if (_isLevelUp)
                    {
                        _lerpFromVector.x = _currentXpValue;
                        _lerpToVector.x = 1f;
                    }
                    else
                    {
                        _lerpFromVector.x = _currentXpValue;
                        _lerpToVector.x = _newXpValue;
                    }

                    // A negative target ratio is raised to 0 so the scale never goes below zero.
                    if (_lerpToVector.x < 0)
                    {
                        _lerpToVector.x = 0f;
                    }
                    transform.localScale = Vector3.Lerp(_lerpFromVector, _lerpToVector, t);
                }
                else
                {
                    // The frame where t reaches 1 sets no scale, so the last lerped value, not the
                    // exact target, becomes the start of the next run.
                    _currentXpValue = transform.localScale.x;
                    _isExpUpdating = false;
                    // The level-up's second run starts at once from the near-full scale toward
                    // _newXpValue.
                    if (_isLevelUp)
                    {
                        _isExpUpdating = true;
                        _timer = 0f;
                        _isLevelUp = false;
                    }
                }
                
                // Timer advances after the check, so the first frame of a run uses t = 0.
                _timer += Time.deltaTime;                    
            }
        }

        #endregion

        public void UpdateUserExperience(long newXpInLevel, long totalXpInLevel, bool isLevelUp)
        {
            _isExpUpdating = true;
            _timer = 0f;
            _isLevelUp = isLevelUp;

            // Ratio of in-level experience to the level total, capped at 1, e.g. 250 of 1000 gives
            // 0.25 and 1200 of 1000 gives 1; written as !(x <= 1) so the infinity or NaN from a
            // zero total also becomes 1.
            float currentXpValue = (float) newXpInLevel/(float) totalXpInLevel;
            _newXpValue = !(currentXpValue <= 1) ? 1f : currentXpValue;
        }
    }
}
