/*
 * Door button command for the Amazon bonus. It finds the door's Animator on Awake, tints the press
 * indicator by a colour word in the door's name, and shows that indicator while the door is held.
 * The manager assigns PressIndicator and then calls GetSprite each time it lays out a room.
 * Showing the indicator on press requires IsEnabled, but every input still reaches the base
 * command.
 */
using System;
using System.Linq;
using BRIRENEX.Common.Core;
using UnityEngine;
using BRIRENEX.Common.Helpers;
using UnityEngine.UI;
namespace cyreno.SlotsClub.Assets.BonusLevels.AmazonBonusLevel.Scripts
{
	[Obsolete("AmazonDoorButtonCommand is deprecated, please use ButtonTrigger instead.")]
    public class AmazonDoorButtonCommand : DelegateCommand
    {
        public GameObject PressIndicator;
        public Animator Animation;
        private SpriteRenderer _sprite;
        private bool _isInputDownEnabled;
        private bool _isInputUpEnabled;
        private Color32 _redColor = new Color32(255, 171, 141, 255);
        private Color32 _blueColor = new Color32(141, 184, 255, 255);
        private Color32 _greenColor = new Color32(141, 255, 141, 255);
        private Color32 _yellowColor = new Color32(255, 242, 141, 255);
        /// <summary>
        /// Wraps a typed handler into the object-based Init by casting the parameter, so a
        /// parameter of another type fails at the cast when the command fires.
        /// </summary>
        public void Init<T> (Action<T> executeMethod)
        {
            this.Init((o) => { executeMethod((T)o); });
        }
        protected override void Awake ()
        {
            base.Awake();
            this.GetAnimator();
        }
        public void GetSprite ()
        {
            // The indicator is activated briefly because GetComponentInChildren skips inactive
            // objects by default.
            this.PressIndicator.SetActive(true);
            this._sprite = this.PressIndicator.GetComponentInChildren<SpriteRenderer>();
            this.SetSpriteColor();
            this.PressIndicator.SetActive(false);
        }
        public void GetAnimator ()
        {
            this.Animation = this.gameObject.GetComponentInChildren<Animator>();
        }
        private void SetSpriteColor ()
        {
            // The first matching colour word wins; a name with none keeps the sprite's current
            // colour.
            if (this.gameObject.name.Contains("Red"))
            {
                this._sprite.color = this._redColor;
            }
            else if (this.gameObject.name.Contains("Blue"))
            {
                this._sprite.color = this._blueColor;
            }
            else if (this.gameObject.name.Contains("Green"))
            {
                this._sprite.color = this._greenColor;
            }
            else if (this.gameObject.name.Contains("Yellow"))
            {
                this._sprite.color = this._yellowColor;
            }
        }

        protected override void OnInput(InputState type)
        {
            switch (type)
            {
                case InputState.InputDown: 
                    // Press-down shows the indicator once per press, and only while the command is
                    // enabled.
                    if (!_isInputDownEnabled && IsEnabled)
                    {
                        this._isInputDownEnabled = true;
                        this._isInputUpEnabled = false;
                        this.PressIndicator.SetActive(true);
                    }
                    break;
                case InputState.InputUp: 
                    this.PressIndicator.SetActive(false);
                    this._isInputDownEnabled = false;
                    break;
                case InputState.None:
                    // InputState.None hides the indicator once and resets the press flag.
                    if (!_isInputUpEnabled)
                    {
                        this._isInputDownEnabled = false;
                        this._isInputUpEnabled = true;
                        this.PressIndicator.SetActive(false);
                    }
                    break;
            }
            base.OnInput(type);
        }
    }
}
