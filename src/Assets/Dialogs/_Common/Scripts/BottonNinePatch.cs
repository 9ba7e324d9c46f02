/*
 * A nine-slice button that preloads one sprite set per ButtonState from its style's spritesheet
 * and switches between them. It also recolors its child bitmap label from a text swatch sprite.
 * Awake loads every state and shows Normal, UpdateSprites swaps the base Sprites, and SetSize
 * keeps a box collider matching the frame.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using System;
using System.Collections.Generic;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;
using Component = UnityEngine.Component;

namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    [ExecuteInEditMode]
    public class BottonNinePatch : BaseNinePatch
    {
        public ButtonStyles ButtonStyle;
        private ButtonStyles _buttonStyle;
        private BitMapLabel _text;
        private BoxCollider _collider;
        /// <summary>
        /// Holds the sprites of each state, filled once by LoadSprites; UpdateSprites throws for a
        /// state missing from it.
        /// </summary>
        private Dictionary<ButtonState, NinePatchSprites> _sprites = new Dictionary<ButtonState, NinePatchSprites>();

        protected override void Awake()
        {
            _buttonStyle = ButtonStyle;
            BaseName = ButtonStyle.ToString() + "_" + ButtonState.Normal.ToString().ToLower();

            // BaseName is set before base.Awake runs and is then replaced by LoadSprites.
            base.Awake();
            _text = transform.GetComponentInChildren<BitMapLabel>();
            LoadSprites();
            UpdateSprites(ButtonState.Normal);
        }

        private void LoadSprites()
        {
            BaseName = ButtonStyle.ToString();
            foreach (ButtonState state in Enum.GetValues(typeof(ButtonState)))
            {
                var spans = AtlasManager.LoadSpritesheet(ButtonStyle, true);
                // The prefix is the style name plus the lowercased state, for example a Normal
                // state gives Style_normal.
                var sprites = LoadButtonNineSprites(ButtonStyle, BaseName + "_" + state.ToString().ToLower());
                try
                {
                    sprites.Text = spans[BaseName + "_" + state.ToString().ToLower() + "_text.png"];
                }
                catch
                {
                    Debug.LogError("Couldn't find nine patch button style " + ButtonStyle.ToString() + 
                        " frame name prefix : " + BaseName + "_" + state.ToString().ToLower() + "_text.png");
                }
                _sprites[state] = sprites;
            }
        }

        public void UpdateSprites(ButtonState state)
        {
            Sprites = _sprites[state];
            if (Sprites.Text != null && _text != null)
            {
                // Text colors come from the text sprite's pixels: the main color from its
                // texture-rect origin and the effect color from the pixel to its right.
                // Texture.GetPixel needs the texture to be readable.
                int x = (int) Math.Round(Sprites.Text.textureRect.x);
                int y = (int) Math.Round(Sprites.Text.textureRect.y);
                _text.color = Sprites.Text.texture.GetPixel(x, y);
                _text.effectColor = Sprites.Text.texture.GetPixel(x + 1, y);
            }
        }

        public override void SetSize(Vector2 size)
        {
            base.SetSize(size);
            if (_collider == null)
            {
                // The collider is fetched once and then resized on every call, so the frame needs
                // a BoxCollider.
                _collider = collider as BoxCollider;
            }
            _collider.size = size;
        }

    }
}
