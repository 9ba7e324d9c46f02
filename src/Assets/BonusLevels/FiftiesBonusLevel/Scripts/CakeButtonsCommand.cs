/*
 * Darkens every child sprite while the button is held down and restores each sprite's starting
 * color when input is released or cleared. Awake caches each child SpriteRenderer with the color
 * it had at that moment. OnInput darkens from those cached colors or puts them back, then hands
 * the same input to the base command. Darkening happens only while the command is enabled, but
 * restoring happens in either state.
 */
using System;
using System.Collections.Generic;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Helpers;
using UnityEngine;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;

namespace cyreno.SlotsClub.Assets.BonusLevels.FiftiesBonusLevel.Scripts
{
    [Obsolete("CreateFiftiesCakeButtonCommand is deprecated, please use ButtonTrigger instead.")]
    public class CakeButtonsCommand : DelegateCommand
    {
        /// <summary>
        /// Keyed by renderer and holding the color captured in Awake, so both darkening and
        /// restoring always start from the original color rather than the current one.
        /// </summary>
        readonly Dictionary<SpriteRenderer, Color> _renderers = new Dictionary<SpriteRenderer, Color>();
        /// <summary>
        /// Subtracted channel by channel when pressed, so white (1,1,1) becomes (0.4,0.4,0.4); an
        /// original channel at or below 0.6 ends at zero or below.
        /// </summary>
        private Color _darkColor = new Color(0.6f, 0.6f, 0.6f);

        /// <summary>
        /// Wraps the typed action in an untyped one that casts the parameter to T, so a parameter
        /// of any other type throws InvalidCastException when the command executes.
        /// </summary>
        public void Init<T>(Action<T> executeMethod)
        {
            base.Init(o => executeMethod((T)o));
        }

        protected override void Awake()
        {
            base.Awake();
            // Runs after base.Awake, and only renderers present at this point are cached.
            GetSprite();
        }

        private void GetSprite()
        {
            // By default this includes a renderer on this object itself and skips inactive
            // children.
            var sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
            foreach (var v in sprites)
            {
                _renderers.Add(v, v.color);
            }
        }

        private void ChangeColors(bool toOriginal)
        {
            for (int i = 0; i < _renderers.Count; i++)
            {
                if (toOriginal)
                {
                    _renderers.GetElementAt(i).Key.color = _renderers.GetElementAt(i).Value;
                }
                else
                {
                    // Reads the cached original, so repeated presses give the same shade instead
                    // of getting darker each time.
                    float clearRed = _renderers.GetElementAt(i).Value.r - _darkColor.r;
                    float clearGreen = _renderers.GetElementAt(i).Value.g - _darkColor.g;
                    float clearBlue = _renderers.GetElementAt(i).Value.b - _darkColor.b;

                    // The three-argument Color constructor sets alpha to 1, so any transparency in
                    // the original is lost until the color is restored.
                    var tempColor = new Color(clearRed, clearGreen, clearBlue);
                    _renderers.GetElementAt(i).Key.color = tempColor;
                }

            }
        }

        protected override void OnInput(InputState type)
        {
            switch (type)
            {
                case InputState.InputDown:
                    // A disabled button does not darken, while InputUp and None below always
                    // restore, so a button disabled mid-press still returns to normal.
                    if (IsEnabled)
                    {
                        ChangeColors(false);
                    }
                    break;
                case InputState.InputUp:
                    ChangeColors(true);
                    break;
                case InputState.None:
                    ChangeColors(true);
                    break;
                default:
                    break;
            }
            // Base handling runs only after the colors have been updated.
            base.OnInput(type);
        }
    }
}
