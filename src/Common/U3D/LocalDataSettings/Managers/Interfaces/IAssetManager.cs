/*
 * Declares one operation that loads a Texture2D by name.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces
{
    public interface IAssetManager
    {
        Texture2D LoadTexture(string name);
    }
    
}
