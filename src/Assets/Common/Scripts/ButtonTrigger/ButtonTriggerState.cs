/*
 * Describes one visual state of a button target, set up in the Unity inspector, and applies that
 * state on demand. Init must run before UpdateState. It finds the SpriteRenderer, MeshRenderer or
 * Animator that the chosen StateType needs and caches it, along with whether the renderer's
 * material has a "_Color" property. UpdateState then writes the stored color, sprite, texture,
 * scale or animator state onto the cached component, or onto Target directly. Scale needs no
 * lookup, so Init does nothing for it.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using BRIRENEX.Common.Logger.Base;
using System;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.ButtonTrigger
{
    [Serializable]
    public class ButtonTriggerState
    {
        #region Serialized data
        /// <summary>
        /// Picks which one of the State* fields below is applied; the other fields are ignored for
        /// this state.
        /// </summary>
        public enum StateType
        {
            Color,
            Sprite,
            Texture,
            Scale,
            Animation
        }

        public StateType CurrentStateType;
        public Color StateColor;
        public Sprite StateSprite;
        public Texture StateTexture;
        public Vector3 StateScale;

        public GameObject Target;
        #endregion Serialized data

        private const string ColorProperty = "_Color";

        /// <summary>
        /// Shader property written by SetColor only when the target material has no "_Color"
        /// property; when "_Color" exists it is not consulted.
        /// </summary>
        public string ColorPropertyName;

        #region Private data

        private bool _hasSpriteRenderer;
        private bool _hasMeshRenderer;
        /// <summary>
        /// True when the found renderer's material has "_Color". In that case the renderer's own
        /// color or material.color is set rather than the property named by ColorPropertyName.
        /// </summary>
        private bool _hasDefaultColorProperty;

        private SpriteRenderer _spriteRenderer;
        private MeshRenderer _meshRenderer;
        private Animator _animator;
        #endregion Private data

        #region Public methods

        /// <summary>
        /// Must be called before UpdateState for Color, Sprite, Texture and Animation. Scale uses
        /// Target directly and needs no setup here.
        /// </summary>
        public void Init()
        {
            switch (CurrentStateType)
            {
                case StateType.Color:
                    GetRenderer();
                    break;

                case StateType.Sprite:
                    GetRenderer();
                    if (!_hasSpriteRenderer)
                    {
                        Debug.LogError("Trying to create sprite states with no SpriteRenderer!");
                    }
                    break;

                case StateType.Texture:
                    GetRenderer();
                    if (!_hasMeshRenderer)
                    {
                        Debug.LogError("Trying to create texture states with no MeshRenderer!");
                    }
                    break;

                case StateType.Animation:
                    CreateAnimatorIfNeeded();
                    break;
            }
        }

        /// <summary>
        /// Stores the fallback property name before running the lookup, so it is already in place
        /// for the first UpdateState.
        /// </summary>
        public void Init(string colorProperty)
        {
            ColorPropertyName = colorProperty;

            Init();
        }

        /// <summary>
        /// Applies the configured state. animtionState is only read for Animation, where
        /// Animator.Play receives it as the state name.
        /// </summary>
        public void UpdateState(string animtionState)
        {
            switch (CurrentStateType)
            {
                case StateType.Color:
                    // A sprite renderer takes priority. If Init found neither renderer, the Color
                    // case changes nothing.
                    if (_hasSpriteRenderer)
                    {
                        if(_hasDefaultColorProperty)
                        {
                            _spriteRenderer.color = StateColor;
                        }
                        else
                        {
                            _spriteRenderer.material.SetColor(ColorPropertyName, StateColor);
                        }
                        
                    }
                    else if (_hasMeshRenderer)
                    {
                        if (_hasDefaultColorProperty)
                        {
                            _meshRenderer.material.color = StateColor;
                        }
                        else
                        {
                            _meshRenderer.material.SetColor(ColorPropertyName, StateColor);
                        } 
                    }
                    break;

                case StateType.Sprite:
                    // A null StateSprite keeps the sprite already shown, so a state can leave the
                    // image unchanged.
                    _spriteRenderer.sprite = ChangeSpriteIfAvailable(_spriteRenderer.sprite, StateSprite);
                    break;

                case StateType.Texture:
                    // As with sprites, a null StateTexture leaves the current main texture in
                    // place.
                    _meshRenderer.material.mainTexture = ChangeTextureIfAvailable(_meshRenderer.material.mainTexture, StateTexture);
                    break;
                
                case StateType.Scale:
                    Target.transform.localScale = StateScale;
                    break;

                case StateType.Animation:
                    _animator.Play(animtionState);
                    break;
            }
        }

        /// <summary>
        /// Passes an empty state name, which only matters for the Animation type.
        /// </summary>
        public void UpdateState()
        {
            UpdateState(string.Empty);
        }
        #endregion Public methods

        #region Private methods

        private Sprite ChangeSpriteIfAvailable(Sprite oldSprite, Sprite newSprite)
        {
            if (newSprite != null)
            {
                return newSprite;
            }

            return oldSprite;
        }

        private Texture ChangeTextureIfAvailable(Texture oldTexture, Texture newTexture)
        {
            if (newTexture != null)
            {
                return newTexture;
            }

            return oldTexture;
        }

        /// <summary>
        /// Checks for a MeshRenderer only when there is no SpriteRenderer. At most one of the two
        /// flags becomes true, and the SpriteRenderer wins when both exist.
        /// </summary>
        private void GetRenderer()
        {
            _spriteRenderer = Target.GetComponent<SpriteRenderer>();
            if (_spriteRenderer == null)
            {
                _meshRenderer = Target.GetComponent<MeshRenderer>();
                if (_meshRenderer == null)
                {
                    Debug.LogError("Could not find a Renderer on gameObject!");
                }
                else
                {
                    _hasDefaultColorProperty = _meshRenderer.material.HasProperty(ColorProperty);
                    _hasMeshRenderer = true;
                }
            }
            else
            {
                _hasDefaultColorProperty = _spriteRenderer.material.HasProperty(ColorProperty);
                _hasSpriteRenderer = true;
            }
        }

        private void CreateAnimatorIfNeeded()
        {
            _animator = Target.GetComponent<Animator>();
            if (_animator == null)
            {                
                throw new NotImplementedException();
            }
        }
        #endregion Private methods
    }
}
