/*
 * Switches a frame and its label between their original colours with the animation stopped and a
 * dimmed look with the animation playing; Awake saves the originals and starts dimmed.
 */
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Lobby.Scripts
{
    public class SpecialSlotFrame : MonoBehaviorBase
    {
        public Renderer Frame;
        public Renderer FrameLabel;
        private bool _isEnabled;
        private Color _frameOriginalColor;
        private Color _frameLabelOriginalColor;
        private const float DisabledColor = 0.7f;

        protected override void Awake()
        {
            base.Awake();
            _frameOriginalColor = Frame.material.color;
            _frameLabelOriginalColor = FrameLabel.material.color;
            SetState(false);
        }

        public void SetState(bool isEnabled)
        {
            _isEnabled = isEnabled;
            if (_isEnabled)
            {
                animation.Stop();
                Frame.material.color = _frameOriginalColor;
                FrameLabel.material.color = _frameLabelOriginalColor;
            }
            else
            {
                // Scales every channel, alpha included, by 0.7 from the current colour, so white
                // becomes 0.7, 0.7, 0.7, 0.7; the enabled branch restores the colours saved in
                // Awake.
                Frame.material.color *= DisabledColor;
                FrameLabel.material.color *= DisabledColor;
                animation.Play();
            }
        }
    }
}
