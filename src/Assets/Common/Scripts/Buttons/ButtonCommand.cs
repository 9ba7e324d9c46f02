/*
 * A sprite-swapping button whose normal, pressed and disabled looks come from a shared
 * spritesheet. Input changes State, and every State change calls UpdateVisualState. On first use
 * that method loads the spritesheet through AtlasManager and maps each ButtonState to a sprite
 * named after the current sprite. Disabling the button switches it to the Disabled state; while
 * disabled, input leaves the look unchanged but is still passed to the base command. Init must
 * supply the texture container before the first visual update, because the sprite map is built
 * from it and then cached.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Helpers;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Buttons
{
    public class ButtonCommand : DelegateCommand
    {
        protected string BaseName;
        protected SceneTextureContainers ParentTextureContainer;

        private bool _isCaching;
        private SpriteRenderer _renderer;
        private ButtonState _state;

        protected SpriteRenderer SpriteRenderer
        {
            get
            {
                // Looked up on first use and stored, so later calls reuse the same component.
                return _renderer ?? (_renderer = GetComponent<SpriteRenderer>());
            }
        }

        protected Dictionary<ButtonState, Sprite> Sprites { get; set; }
        protected IDictionary<string, Sprite> SourceSpritesheet { get; private set; }

        /// <summary>
        /// State is always visible to the rest of the platform regardless of platform
        /// </summary>
        public virtual ButtonState State
        {
            get
            {
                return _state;
            }
            set
            {
                // Assigning the current state again skips the sprite refresh.
                if (_state == value)
                {
                    return;
                }

                _state = value;
                UpdateVisualState();
            }
        }

        public override bool IsEnabled
        {
            get
            {
                return base.IsEnabled;
            }

            set
            {
                if (base.IsEnabled == value)
                {
                    return;
                }

                base.IsEnabled = value;
                // Enabling always returns the button to Normal, even if it was Pressed before
                // being disabled.
                State = value ? ButtonState.Normal : ButtonState.Disabled;
            }
        }

        /// <summary>
        /// Strips the last underscore suffix from the current sprite's name; for example,
        /// "play_normal" gives "play", which GetSpriteName then extends for each state.
        /// </summary>
        protected virtual string GetBaseName()
        {
            if (SpriteRenderer.sprite != null)
            {
                var name = SpriteRenderer.sprite.name;
                return name.Substring(0, name.LastIndexOf("_", System.StringComparison.Ordinal));
            }

            LogHelper.LogError(LogOperationType.Trace, string.Format("Button {0} has no sprite in sprite renderer", gameObject.name), LogTarget.Console | LogTarget.File);
            return null;
        }

        public void Init(System.Action executeMethod, SceneTextureContainers parentTextureContainer, bool cache)
        {
            ParentTextureContainer = parentTextureContainer;
            _isCaching = cache;
            base.Init(o => executeMethod());
        }

        public void Init<T>(System.Action<T> executeMethod, SceneTextureContainers parentTextureContainer, bool cache)
        {
            ParentTextureContainer = parentTextureContainer;
            _isCaching = cache;
            base.Init(o => executeMethod((T)o));
        }

        /// <summary>
        /// Missing state sprites are only logged, so the returned map may lack some states.
        /// UpdateVisualState and SetVisualState log again when such a state is shown.
        /// </summary>
        private Dictionary<ButtonState, Sprite> LoadSprites()
        {
            BaseName = GetBaseName();
            var sprites = AtlasManager.LoadSpritesheet(ParentTextureContainer, _isCaching);
            SourceSpritesheet = sprites;
            var output = new Dictionary<ButtonState, Sprite>();
            // Every enum value is looked up; with BaseName "play", the Pressed state looks for
            // "play_pressed.png".
            foreach (ButtonState state in System.Enum.GetValues(typeof(ButtonState)))
            {
                var spriteName = GetSpriteName(state);
                if (sprites.ContainsKey(spriteName))
                {
                    output[state] = sprites[spriteName];
                }
                else
                {
                    LogHelper.Log(LogOperationType.Trace, string.Format("No sprite in spritesheet named {0}", spriteName), LogTarget.Console);
                }
            }

            return output;
        }

        /// <summary>
        /// Called from the State setter and from OnInput. Sprites is built only when it is still
        /// null, so a map assigned earlier, as EditorButtonCommand does in Awake, bypasses the
        /// spritesheet.
        /// </summary>
        protected virtual void UpdateVisualState()
        {
            if (Sprites == null)
            {
                Sprites = LoadSprites();
            }

            if (Sprites.ContainsKey(_state))
            {
                SpriteRenderer.sprite = Sprites[_state];
            }
            else
            {
                LogHelper.LogError(LogOperationType.Trace, string.Format("Button {0} has no sprite for state {1}", name, _state), LogTarget.Console | LogTarget.File);
                foreach (var sprite in Sprites)
                {
                    Debug.LogError(string.Format("{0} x {1}", sprite, sprite.Value.name));
                }
            }
        }

        /// <summary>
        /// Shows the sprite for the given state without changing State, so container buttons can
        /// mirror their look onto child buttons.
        /// </summary>
        public virtual void SetVisualState(ButtonState state)
        {
            if (Sprites == null)
            {
                Sprites = LoadSprites();
            }

            if (Sprites.ContainsKey(state))
            {
                SpriteRenderer.sprite = Sprites[state];
            }
            else
            {
                LogHelper.LogError(LogOperationType.Trace, string.Format("Button {0} has no sprite for state {1}", name, state), LogTarget.Console | LogTarget.File);
                foreach (var sprite in Sprites)
                {
                    Debug.LogError(string.Format("{0} x {1}", sprite, sprite.Value.name));
                }
            }
        }

        /// <summary>
        /// The enum name is lower-cased, so sprite files must use lower case, for example
        /// "play_disabled.png".
        /// </summary>
        protected virtual string GetSpriteName(ButtonState state)
        {
            return string.Format("{0}_{1}.png", BaseName, state.ToString().ToLower());
        }
        
        protected override void OnInput(InputState type)
        {
            var originalState = State;
            // While Disabled, input never changes the state.
            if (_state != ButtonState.Disabled)
            {
                switch (type)
                {
                    case InputState.InputDown:
                        State = ButtonState.Pressed;
                        break;
                    case InputState.InputUp:
                        State = ButtonState.Normal;
                        break;
                    case InputState.InputContinues:
                        // A held input only shows Pressed when IsDownInputEnabled is set on the
                        // base command.
                        if (IsDownInputEnabled)
                        {
                            State = ButtonState.Pressed;
                        }
                        break;
                    // Any other input type returns the button to Normal.
                    default:
                        State = ButtonState.Normal;
                        break;
                }
            }

            base.OnInput(type);

            if (State != originalState)
            {
                UpdateVisualState();
            }
        }
    }
}
