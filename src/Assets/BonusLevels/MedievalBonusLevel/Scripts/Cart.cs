/*
 * Shows a cart's rock count as an "x N" label and animates it. The chosen cart's label turns
 * yellow, fades in, and moves up and then to a point derived from RockCount; other carts' labels
 * fade in and back out. Update drives the fade from _fromAlpha, _toAlpha and _currentFadeInTime,
 * which each Play method and FadeBack reset.
 */
using System.Globalization;
using cyreno.SlotsClub.Common.U3D.Helpers;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.MedievalBonusLevel.Scripts
{
    public class Cart : MonoBehaviorBase
    {
        public BitMapLabel RocksAmount;
        public GameObject RockCount;

        private bool _isFadingInObject;
        private float _currentFadeInTime;

        private Vector3 _upPos;
        private Vector3 _targetPos;

        private float _fromAlpha;
        private float _toAlpha;

        protected override void Awake()
        {
            base.Awake();

            ChangeAlpha(0.0f);
            _upPos = RocksAmount.gameObject.transform.localPosition + new Vector3(0, 30000f, 0);
            // RockCount's world position is multiplied by 230 and shifted 11000 to the left on x,
            // keeping RockCount's z; for RockCount at (50, 0, 5) this gives (500, 0, 5).
            _targetPos = ((RockCount.transform.position * (100 * 2.3f)) - new Vector3(100 * 110, 0, 0));
            _targetPos.z = RockCount.transform.position.z;
        }

        protected void Update()
        {
            if (_isFadingInObject == false) return;

            // The alpha uses the time from before this frame's increment, and Mathf.Lerp clamps at
            // 1, so the frame that stops the fade, about a second in, draws exactly _toAlpha.
            var currentFrameTime = _currentFadeInTime;
            var currentAlpha = Mathf.Lerp(_fromAlpha, _toAlpha, currentFrameTime);
            ChangeAlpha(currentAlpha);
            _currentFadeInTime += Time.deltaTime;

            if (currentFrameTime >= 1) _isFadingInObject = false;
        }

        private void ChangeAlpha(float currentAlpha)
        {
            var currentColor = RocksAmount.color;
            currentColor.a = currentAlpha;
            RocksAmount.color = currentColor;
        }

        public void SetRocksAmount(int rockAmount)
        {
            RocksAmount.text = "x " + rockAmount.ToString(CultureInfo.InvariantCulture);
        }

        public void PlayChosenCartAnim()
        {
            RocksAmount.color = new Color(1, 1, 0, 0);

            _currentFadeInTime = 0;
            _fromAlpha = 0.0f;
            _toAlpha = 1.0f;
            _isFadingInObject = true;

            UnityAnimationHelper
                .CreateAnimHelper()
                .BeginAnimationPipeline(RocksAmount.gameObject, WrapMode.Once)
                .AddPositionAnimation(_upPos, 2f, 0, 0.0f)
                .AddPositionAnimation(_targetPos, 1.5f, 0, 0.0f)
                .EndAnimationPipeline()
                .PlayAnim();
        }

        public void PlayNotChosenCartAnim()
        {
            _currentFadeInTime = 0;
            _fromAlpha = 0.0f;
            _toAlpha = 1.0f;
            _isFadingInObject = true;
            // FadeBack is called by name 2 seconds later and fades the label from 1 back to 0.
            Invoke("FadeBack", 2);
        }

        public void FadeBack()
        {
            _currentFadeInTime = 0;
            _fromAlpha = 1.0f;
            _toAlpha = 0.0f;
            _isFadingInObject = true;
        }
    }
}
