using System;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Buttons
{
    /// <summary>
    /// The member bonus safe's button. Other objects of the safe can be added as parts of it:
    /// a click on an element runs the button's method, and the darkers are dimmed while the
    /// button is pressed or disabled.
    /// </summary>
    public class SafeButton : ButtonCommand
    {
        private readonly Color _darkColor = new Color(0.5f, 0.5f, 0.5f);
        private readonly Dictionary<SpriteRenderer, Color> _darkers = new Dictionary<SpriteRenderer, Color>();
        private Action _executeMethod;
        private bool _isDark;

        public new void Init(Action executeMethod, SceneTextureContainers parentTextureContainer, bool cache)
        {
            _executeMethod = executeMethod;
            base.Init(executeMethod, parentTextureContainer, cache);
        }

        public override bool IsEnabled
        {
            get
            {
                return base.IsEnabled;
            }

            set
            {
                base.IsEnabled = value;
                SetDark(!value);
            }
        }

        /// <summary>
        /// Each element gets its own command that runs the button's method while the button is
        /// enabled.
        /// </summary>
        public void AddElements(GameObject[] elements)
        {
            foreach (var element in elements)
            {
                element.CreateCommand(OnElementClick);
            }
        }

        /// <summary>
        /// The sprites of these objects and their children keep their colours as they are now
        /// and are dimmed with the button.
        /// </summary>
        public void AddDarkers(GameObject[] darkers)
        {
            foreach (var darker in darkers)
            {
                foreach (var spriteRenderer in darker.GetComponentsInChildren<SpriteRenderer>(true))
                {
                    if (!_darkers.ContainsKey(spriteRenderer))
                    {
                        _darkers.Add(spriteRenderer, spriteRenderer.color);
                    }
                }
            }

            SetDark(_isDark);
        }

        protected override void OnInput(InputState type)
        {
            base.OnInput(type);

            if (type == InputState.InputDown || type == InputState.InputUp)
            {
                SetDark(!IsEnabled || type == InputState.InputDown);
            }
        }

        private void OnElementClick()
        {
            if (IsEnabled && _executeMethod != null)
            {
                _executeMethod();
            }
        }

        private void SetDark(bool isDark)
        {
            _isDark = isDark;
            foreach (var darker in _darkers)
            {
                if (darker.Key == null)
                {
                    continue;
                }

                darker.Key.color = isDark ? darker.Value * _darkColor : darker.Value;
            }
        }
    }
}
