using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Buttons
{
    /// <summary>
    /// A button with a checked value (share check boxes, sound and music switches, the spin
    /// button while spinning). A click does not flip the value: the owner sets Checked. While
    /// checked, each state shows the sprite "[base name]_checked_[state].png" of the same
    /// spritesheet instead of "[base name]_[state].png".
    /// </summary>
    public class ToggleButtonCommand : ButtonCommand
    {
        private bool _checked;

        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                if (_checked == value)
                {
                    return;
                }

                _checked = value;
                UpdateVisualState();
            }
        }

        protected override void UpdateVisualState()
        {
            // The base loads the spritesheet on the first update and shows the unchecked sprite.
            base.UpdateVisualState();

            if (_checked)
            {
                ShowCheckedSprite(State);
            }
        }

        public override void SetVisualState(ButtonState state)
        {
            base.SetVisualState(state);

            if (_checked)
            {
                ShowCheckedSprite(state);
            }
        }

        private void ShowCheckedSprite(ButtonState state)
        {
            var spriteName = string.Format("{0}_checked_{1}.png", BaseName, state.ToString().ToLower());
            Sprite sprite;
            if (SourceSpritesheet != null && SourceSpritesheet.TryGetValue(spriteName, out sprite))
            {
                SpriteRenderer.sprite = sprite;
            }
            else
            {
                LogHelper.LogError(LogOperationType.Trace, string.Format("Button {0} has no checked sprite {1}", name, spriteName), LogTarget.Console | LogTarget.File);
            }
        }
    }
}
