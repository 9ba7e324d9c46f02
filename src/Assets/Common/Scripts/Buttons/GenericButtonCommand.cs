using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Buttons
{
    /// <summary>
    /// 
    /// This button name convention is used for dynamic buttons created through a button prefab with a sliced mesh, and a 
    /// base name with "_0" for every frame in the button animation.
    /// 
    /// Naming convention: [base name]_[frame number]
    /// 
    /// Example: "copy_0", "copy_1"
    /// 
    /// </summary>
    public class GenericButtonCommand : ButtonCommand
    {
        private BottonNinePatch _patch;
        
        /// <summary>
        /// Replaces the sprite lookup: the nine-patch draws the state, and Sprites is never loaded
        /// here. SetVisualState is not overridden and still uses the spritesheet lookup.
        /// </summary>
        protected override void UpdateVisualState()
        {
            if (_patch == null)
            {
                // The component is fetched once, on the first update.
                _patch = GetComponent<BottonNinePatch>();
            }

            // Copies the nine-patch's base name, so GetSpriteName builds names from the same base.
            BaseName = _patch.BaseName;
            _patch.UpdateSprites(State);
        }
    }
}
