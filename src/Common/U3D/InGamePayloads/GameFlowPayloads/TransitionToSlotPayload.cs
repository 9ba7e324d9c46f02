using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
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
        /// Ignores args, so MachineId stays 0 when the payload is built this way.
        /// </summary>
        public override BaseInGamePayload Init(string args)
        {
            return this;
        }
    }
}
