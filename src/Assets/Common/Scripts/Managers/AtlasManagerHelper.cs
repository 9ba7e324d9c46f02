/*
 * Finds sprites by exact name in a list set on the singleton helper component, which AtlasManager
 * uses for slot icons. The lookup is a linear scan that returns the first match, or null when
 * nothing matches.
 */
using BRIRENEX.Common.Core;
using UnityEngine;
using System.Collections.Generic;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Managers
{
    public interface IAtlasManagerHelper
    {
        Sprite GetSpriteByName(string spriteName);
    }

    public class AtlasManagerHelper : MonoBehaviorBaseSingleton<IAtlasManagerHelper, AtlasManagerHelper>, IAtlasManagerHelper
    {
        public List<Sprite> SpritesList;

        public Sprite GetSpriteByName(string spriteName)
        {
            for (var i = 0; i < this.SpritesList.Count; i++)
            {
                var icon = this.SpritesList[i];
                var iconName = icon.name;

                if (iconName == spriteName)
                {
                    return icon;
                }
            }

            return null;
        }
    }
}
