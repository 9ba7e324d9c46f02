using BRIRENEX.Common.Serialization;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DeepLinkPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    public class TransitionToSlotPayload : BaseSceneTransitionPayload
    {
        public TransitionToSlotPayload(int machineId, LoaderType loaderType, bool isWithFade) : base(loaderType, isWithFade)
        {
            MachineId = machineId;
        }

        /// <summary>
        /// The parameterless form uses a boxes loader with fade and leaves MachineId at 0.
        /// </summary>
        public TransitionToSlotPayload(): base(LoaderType.Boxes, true)
        {
            
        }

        public int MachineId { get; private set; }

        /// <summary>
        /// args is the link's JSON data, e.g. {"machineId":3}. Empty args leave MachineId at 0.
        /// </summary>
        public override BaseInGamePayload Init(string args)
        {
            var machineLinkData = JsonSerializer.CreateDataObj<MachineLinkData>(args);
            MachineId = machineLinkData != null ? machineLinkData.MachineId : 0;
            return this;
        }
    }
}
