/*
 * Button command for the guitar choices that tints the guitar sprite while it is pressed. Awake
 * records the renderer's starting colour as the base. While IsEnabled, input down switches to the
 * click colour and input up switches back to the base. Every input is still passed on to
 * DelegateCommand.
 */
using BRIRENEX.Common.Core;
using System;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using UnityEngine;
using BRIRENEX.Common.Helpers;

namespace cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts
{
    [Obsolete("RockHeroGuitarButtonCommand is deprecated, please use ButtonTrigger instead.")]
    public class RockHeroGuitarButtonCommand : DelegateCommand
    {
        private Color32 _baseColor;
        private Color32 _onClickColor;
        private SpriteRenderer _renderer;

        /// <summary>
        /// Wraps a typed handler in the object-based delegate the base class expects. The parameter
        /// is cast to T on each call, so a parameter of another type throws InvalidCastException at
        /// that point.
        /// </summary>
        public void Init<T>(Action<T> method)
        {
            base.Init(delegate(object o) { method((T) o); });
        }
        
        public void SetOnClickColor(Color32 color)
        {
            _onClickColor = color;
        }

        public void SetBaseColor(Color32 color)
        {
            _baseColor = color;
        }

        protected override void Awake()
        {
            base.Awake();
            _renderer = GetComponent<SpriteRenderer>();
            // Captures the colour set in the scene so that input-up restores it, unless
            // SetBaseColor replaces it.
            _baseColor = _renderer.color;
        }

        protected override void OnInput(InputState type)
        {
            switch (type)
            {
                case InputState.InputDown:
                    if (IsEnabled)
                        SwitchToHoverColor();
                    break;
                case InputState.InputUp:
                    if (IsEnabled)
                        SwitchToBaseColor();
                    break;
            }
            base.OnInput(type);
        }

        private void SwitchToHoverColor()
        {
            _renderer.color = _onClickColor;
        }

        private void SwitchToBaseColor()
        {
            _renderer.color = _baseColor;
        }
    }
}
