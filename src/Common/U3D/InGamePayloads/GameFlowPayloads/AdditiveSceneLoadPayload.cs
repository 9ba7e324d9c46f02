/*
 * Carries the ResourceBundleId of a scene to load additively. It derives from BaseInGamePayload
 * directly and opens no dialog.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    public class AdditiveSceneLoadPayload : BaseInGamePayload
    {
        public AdditiveSceneLoadPayload(ResourceBundleId additiveSceneType)
        {
            AdditiveSceneType = additiveSceneType;
        }

        public ResourceBundleId AdditiveSceneType { get; private set; }
    }
}
