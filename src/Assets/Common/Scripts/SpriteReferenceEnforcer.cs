/*
 * Keeps a SpriteRenderer showing the frame named FrameName from the spritesheet at TexturePath,
 * and replaces the sprite on Awake, also in edit mode, when its name differs.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts
{
    [ExecuteInEditMode]
    public class SpriteReferenceEnforcer : ViewModel
    {
        public SpriteRenderer SpriteRenderer;
        public string FrameName;
        public string TexturePath;

        /// <summary>
        /// Falls back to the SpriteRenderer on the same GameObject; a sprite whose name already
        /// matches FrameName is kept, so no spritesheet is loaded.
        /// </summary>
        public void Enforce()
        {
            if (SpriteRenderer == null)
            {
                SpriteRenderer = GetComponent<SpriteRenderer>();
            }

            if (SpriteRenderer.sprite != null)
            {
                if (SpriteRenderer.sprite.name == FrameName)
                    return;
            }

            SpriteRenderer.sprite = AtlasManager.LoadSpritesheet(TexturePath)[FrameName];
        }

        protected override void Awake()
        {
            base.Awake();
            Enforce();
        }
    }
}
