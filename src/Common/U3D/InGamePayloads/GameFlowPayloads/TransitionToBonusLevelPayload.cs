using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    /// <summary>
    /// Like GameTransitionPayload but with no defaults: machine id, total win, loader and fade are
    /// all required.
    /// </summary>
    public class TransitionToBonusLevelPayload : BaseSceneTransitionPayload
    {
        public TransitionToBonusLevelPayload(int machineId, long totalBonusLevelWin, LoaderType loaderType, bool isWithFade)
            : base(loaderType, isWithFade)
        {
            MachineId = machineId;
            TotalBonusLevelWin = totalBonusLevelWin;
        }

        public int MachineId { get; private set; }

        public long TotalBonusLevelWin { get; private set; }
    }
}
