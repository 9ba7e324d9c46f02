/*
 * Looks up a Sprite from an atlas by its sprite name.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Scroller;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Managers
{
    public interface IAtlasManagerHelper
    {
        Sprite GetSpriteByName(string spriteName);
    }
}
