/*
 * A sprite button whose three state sprites are assigned in the inspector rather than loaded from
 * a spritesheet. Awake fills Sprites from these fields, and ButtonCommand loads the spritesheet
 * only when Sprites is null. As a result, no texture container is needed and Init takes only the
 * callback.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase;
using System.Collections.Generic;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Buttons
{
    /// <summary>
    /// This class is used for editor bonus levels only
    /// </summary>
    public class EditorButtonCommand : ButtonCommand
    {
        public Sprite NormalStateSprite;
        public Sprite PressedStateSprite;
        public Sprite DisabledStateSprite;
        
        protected override void Awake()
        {
            base.Awake();
            var sprites = new Dictionary<ButtonState, Sprite>();
            // Each state is added even when its field is null, so a state with no sprite assigned
            // shows no sprite.
            sprites.Add(ButtonState.Normal, NormalStateSprite);
            sprites.Add(ButtonState.Pressed, PressedStateSprite);
            sprites.Add(ButtonState.Disabled, DisabledStateSprite);
            Sprites = sprites;
        }

        public void Init(System.Action executeMethod)
        {
            base.Init(o => executeMethod());
        }
    }
}
