/*
 * Moves a diamond in two eased phases, changing x and y and keeping z. It rises from its starting
 * position to UpperPosition during the first GoUpTime seconds. It then falls from wherever the
 * rise ended to BarrelPosition, reaching it at TotalAnimationTime. The two target positions are
 * set from outside after spawning. ResetParameters runs in both Start and OnEnable: it records the
 * starting point and clears the timer, so a reused object starts again from its new position.
 */
using System;
using BRIRENEX.Common.Helpers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.DiamondRush.Scripts
{
	public class DiamondMovement : MonoBehaviour
    {
        private float _timer;
        private float _startX;
        private float _startY;
		private Vector3 _currentPosition;
		public Vector3 UpperPosition { get; set; }
		public Vector3 BarrelPosition { get; set; }

        public EasingFunctionType UpEasing;
        public EasingFunctionType DownEasing;
        public float TotalAnimationTime = 1.0f;
        public float GoUpTime = 0.6f;
        /// <summary>
        /// Linear is used until Start replaces both functions with the easing types chosen in the
        /// inspector.
        /// </summary>
        private Func<float, long, long, float, float> _upEasingFunc = EasingFunctions.EasingFuncByType[EasingFunctionType.Linear];
        private Func<float, long, long, float, float>
            _downEasingFunc = EasingFunctions.EasingFuncByType[EasingFunctionType.Linear];

		protected void Start()
		{
            _upEasingFunc = EasingFunctions.EasingFuncByType[UpEasing];
            _downEasingFunc = EasingFunctions.EasingFuncByType[DownEasing];
            ResetParameters();
		}

		protected void OnEnable()
		{
            ResetParameters();
		}

		protected void Update() 
		{
            float x, y;
		    // The timer alone selects the phase, so the switch to the descent happens on the first
		    // frame after GoUpTime.
		    if (_timer <= GoUpTime)
		    {
		        // start animation
		        x = _upEasingFunc.Invoke(_timer, (long) _startX, (long) UpperPosition.x, GoUpTime);
		        y = _upEasingFunc.Invoke(_timer, (long) _startY, (long) UpperPosition.y, GoUpTime);
		        this.transform.position = new Vector3(x, y, this.transform.position.z);
		    }
		    else
		    {
                // Vector3.zero means no descent start has been recorded yet, so the first descent
                // frame stores where the rise ended.
                if (_currentPosition == Vector3.zero)
                {
                    _currentPosition = this.transform.position;
                }
		        // The descent starts at GoUpTime and ends at TotalAnimationTime, so its duration is
		        // the remainder of TotalAnimationTime.
		        float downTime = Mathf.Min(_timer, TotalAnimationTime) - GoUpTime;
		        x = _downEasingFunc.Invoke(downTime, (long)_currentPosition.x, (long)BarrelPosition.x, TotalAnimationTime - GoUpTime);
		        y = _downEasingFunc.Invoke(downTime, (long)_currentPosition.y, (long)BarrelPosition.y, TotalAnimationTime - GoUpTime);
		        this.transform.position = new Vector3(x, y, this.transform.position.z);
		    }
		    // Because the timer advances after positioning, the first frame is evaluated at time
		    // 0.
		    _timer += Time.deltaTime;
		}

        private void ResetParameters()
        {
            _startX = this.transform.position.x;
            _startY = this.transform.position.y;
			// Setting this back to zero marks the descent start as not yet recorded for the next
			// run.
			_currentPosition = Vector3.zero;
            _timer = 0;
        }
	}
}
