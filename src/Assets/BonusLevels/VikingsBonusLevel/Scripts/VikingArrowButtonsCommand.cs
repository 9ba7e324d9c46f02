/*
 * Click command for a land arrow that darkens its sprite to 60% grey while pressed and restores
 * white on release or no input before passing the input to the base command.
 */
using System;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Helpers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.VikingsBonusLevel.Scripts
{
    /// <summary>
    /// Use ButtonTrigger instead.
    /// </summary>
    /// <inheritdoc />
    [Obsolete("VikingArrowButtonsCommand is deprecated, please use ButtonTrigger instead.", false)]
    public class VikingArrowButtonsCommand : DelegateCommand
    {
        public SpriteRenderer SpriteRend;

        private Color _darkColor = new Color(0.6f, 0.6f, 0.6f);

        public void Init<T>(Action<T> executeMethod)
        {
            // Wraps a typed handler by casting the untyped command parameter to T; a parameter of
            // another type throws InvalidCastException when the handler runs.
            base.Init(o => executeMethod((T)o));
        }

        protected override void OnInput(InputState type)
        {
            switch (type)
            {
                case InputState.InputDown:
                    // A disabled command does not darken on press, but release or no input
                    // restores white regardless of IsEnabled.
                    if (IsEnabled)
                    {
                        SpriteRend.color = _darkColor;    
                    }
                    break;
                case InputState.InputUp:
                    SpriteRend.color = Color.white;
                    break;
                case InputState.None:
                    SpriteRend.color = Color.white;
                    break;
            }
            
            base.OnInput(type);
        }
    }
}
