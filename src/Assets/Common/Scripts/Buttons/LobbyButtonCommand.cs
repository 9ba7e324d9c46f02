using System;
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Buttons
{
    /// <summary>
    /// The lobby's machine icon command from before ButtonTrigger: the icon's sprites are tinted
    /// grey while it is pressed.
    /// </summary>
    [Obsolete("LobbyButtonCommand is deprecated, please use ButtonTrigger instead.")]
    public class LobbyButtonCommand : DelegateCommand
    {
        private readonly Color _pressedColor = new Color(0.7f, 0.7f, 0.7f);
        private SpriteRenderer[] _renderers;
        private Color[] _colors;

        /// <summary>
        /// The command parameter is cast to T when the command runs.
        /// </summary>
        public void Init<T>(Action<T> executeMethod)
        {
            base.Init(o => executeMethod((T)o));
        }

        protected override void Awake()
        {
            base.Awake();

            _renderers = GetComponentsInChildren<SpriteRenderer>();
            _colors = new Color[_renderers.Length];
            for (int i = 0; i < _renderers.Length; i++)
            {
                _colors[i] = _renderers[i].color;
            }
        }

        protected override void OnInput(InputState type)
        {
            switch (type)
            {
                case InputState.InputDown:
                    if (IsEnabled)
                    {
                        SetPressed(true);
                    }
                    break;
                case InputState.InputUp:
                    SetPressed(false);
                    break;
            }

            base.OnInput(type);
        }

        private void SetPressed(bool isPressed)
        {
            for (int i = 0; i < _renderers.Length; i++)
            {
                if (_renderers[i] != null)
                {
                    _renderers[i].color = isPressed ? _colors[i] * _pressedColor : _colors[i];
                }
            }
        }
    }
}
