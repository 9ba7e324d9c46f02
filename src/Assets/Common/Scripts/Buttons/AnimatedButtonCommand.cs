/*
 * A button that plays a short press animation instead of swapping sprites. Init wraps the typed
 * callback and records the original colors of the extra renderers and labels. It then either
 * builds a default scale-and-darken clip or uses a supplied AnimationState. OnInput plays that
 * clip forward on press and backward on release, darkening the extra elements on press and
 * restoring their recorded colors on release. Two flags make each press and each release act once
 * until the opposite input arrives.
 */
using System;
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.Helpers;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Buttons
{
    public class AnimatedButtonCommand : DelegateCommand
    {
        /// <summary>
        /// Length in seconds of each default scale and color step. Release plays at speed -2, so it
        /// takes half as long.
        /// </summary>
        private const float AnimationTime = 0.04f;
        private const string MaterialColorPropertyName = "_Color";
        
        public Renderer[] EffectedElements;
        public BitMapLabel[] EffectedTexts;
        
        private float _tint;
        private bool _isInputDownEnabled;
        private bool _isInputUpEnabled;
        private IDictionary<Renderer, Color> _originalColorsDic;
        private IDictionary<BitMapLabel,Color> _originalTextColorsDic;
        private AnimationState _inputAnimation;
        private Renderer _renderer;
        
        public void Init<T>(Action<T> executeMethod, float defaultAnimationTint = 0.2f, AnimationState customAnimation = null)
        {
            base.Init((o) => executeMethod((T)o));
            // Stored as a multiplier: the default 0.2 gives 0.8, so pressed colors are 80% of the
            // original.
            _tint = 1 - defaultAnimationTint;
            _renderer = GetComponent<Renderer>();
            SetupEffectedElements();
            if (customAnimation == null)
            {
                CreateDefaultAnimation();
            }
            else
            {
                _inputAnimation = customAnimation;
            }
        }

        private void SetupEffectedElements()
        {
            _originalColorsDic = new Dictionary<Renderer,Color>();
            // Only renderers whose material has "_Color" get an original color recorded; the
            // others are never tinted or restored.
            foreach (Renderer element in EffectedElements)
            {
                if (element.material.HasProperty(MaterialColorPropertyName))
                {
                    Color color = element.material.color;            
                    _originalColorsDic.Add(element,color);
                }
            }
            _originalTextColorsDic = new Dictionary<BitMapLabel,Color>();
            foreach (BitMapLabel text in EffectedTexts)
            {            
                _originalTextColorsDic.Add(text,text.color);
            }
        }

        private void CreateDefaultAnimation()
        {
            Color originalColor = _renderer.material.color;
            // Example with _tint 0.8: (1, 0.5, 0.25, 1) becomes (0.8, 0.4, 0.2, 0.8), and alpha is
            // then reset to 1 so the button stays opaque.
            Color pressedColor = originalColor * _tint;
            pressedColor.a = 1.0f;

            UnityAnimationHelper.CreateAnimHelper()
                       .BeginAnimationPipeline(gameObject, WrapMode.ClampForever)
                                .AddScaleAnimation(transform.localScale * 0.95f, AnimationTime, 0, 0)
                                .AddColorAnimation(pressedColor, AnimationTime, 0, 0)
                       .EndAnimationPipeline();
            // OnInput stops and plays the clip by the name of this state.
            _inputAnimation = animation["Scripted Animation"];        
        }

        /// <summary>
        /// Forces a release even while disabled, so the clip and the tinted elements return to
        /// normal, then restores the previous enabled flag.
        /// </summary>
        public void ResetCommandToInitalState()
        {
            bool originalEnableState = IsEnabled;
            IsEnabled = true;
            OnInput(InputState.InputUp);
            IsEnabled = originalEnableState;            
        }
        
        protected override void OnInput(InputState type)
        {
            // A disabled button skips the animation and also never reaches the base input
            // handling.
            if (!IsEnabled)
            {
                return;
            }
            
            switch (type)
            {
                case InputState.InputDown:

                    // Ignored while already pressed, so repeated down events do not multiply the
                    // tint on top of the earlier one.
                    if (!_isInputDownEnabled)
                    {
                        _isInputDownEnabled = true;
                        _isInputUpEnabled = false;

                        if (_inputAnimation != null)
                        {
                            animation.Stop(_inputAnimation.name);
                            // Restarts from the first frame at normal speed, playing toward the
                            // pressed pose.
                            _inputAnimation.normalizedTime = 0.0f;
                            _inputAnimation.speed = 1;
                            EffectedElementPressedStateHandle();
                            animation.Play(_inputAnimation.name);
                        }
                    }
                    break;

                case InputState.InputUp:
                // None is handled like a release. Both flags start false, so the first release or
                // None after Init also runs this branch.
                case InputState.None:
                    if (!_isInputUpEnabled)
                    {                        
                        _isInputDownEnabled = false;
                        _isInputUpEnabled = true;
                        if (_inputAnimation != null)
                        {                            
                            animation.Stop(_inputAnimation.name);
                            // Starting at the end with a negative speed plays the clip backward,
                            // returning to the original scale and color at double speed.
                            _inputAnimation.normalizedTime = 1.0f;
                            _inputAnimation.speed = -2;
                            EffectedElementNormalStateHandle();
                            animation.Play(_inputAnimation.name);
                        }
                    }
                    break;
            }
            
            base.OnInput(type);
        }

        private void EffectedElementPressedStateHandle()
        {
            foreach (Renderer element in EffectedElements)
            {
                if (element.material.HasProperty(MaterialColorPropertyName))
                {
                    Color color = element.material.color * _tint;
                    color.a = 1.0f;
                    element.material.color = color;
                }
            }
            foreach(BitMapLabel text in EffectedTexts)
            {
                Color color = text.color * _tint;
                color.a = 1.0f;
                text.color = color;
            }
        }

        private void EffectedElementNormalStateHandle()
        {
            foreach (Renderer element in EffectedElements)
            {
                if (element.material.HasProperty(MaterialColorPropertyName))
                {
                    // Elements with no recorded color are skipped instead of failing the
                    // dictionary lookup.
                    if (!_originalColorsDic.ContainsKey(element))
                    {
                        continue;
                    }                                
                    Color color = _originalColorsDic[element];              
                    element.material.color = color;
                }
            }            
            foreach(BitMapLabel text in EffectedTexts)
            {
                if (!_originalTextColorsDic.ContainsKey(text))
                {
                    continue;
                }
                Color color = _originalTextColorsDic[text];
                text.color = color;
            }
        }        
    }
}
