/*
 * Registers itself as IAssetManager in IocManager during Awake, so resolving that interface works
 * only after this component has woken.
 */
using BRIRENEX.Common.Modularity;

using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;

using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers
{
    public class AssetManager : MonoBehaviour, IAssetManager
    {
        protected void Awake()
        {
            IocManager.Default.Register<IAssetManager>(this);
        }

        public Texture2D LoadTexture(string name)
        {
            // The scene is searched for a DialogManager on every call, and the texture lookup by
            // name is handed to it.
            var dialogManager = FindObjectOfType<DialogManager>();
            return dialogManager.GetTextureByName(name);
        }
    }
}
