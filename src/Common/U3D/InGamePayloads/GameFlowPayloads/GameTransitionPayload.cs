using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads
{
    /// <summary>
    /// A scene transition that names its target game state directly.
    /// </summary>
    public class GameTransitionPayload : BaseSceneTransitionPayload
    {
        /// <summary>
        /// If omitted, MachineId is -100, TotalBonusLevelWin is -1, the loader is a progress bar
        /// and fade is on.
        /// </summary>
        public GameTransitionPayload(GameState state, int machineId = -100, long totalBonusLevelWin = -1,
            LoaderType loaderType = LoaderType.ProgressBar, bool isWithFade = true)
            : base(loaderType, isWithFade)
        {
            MachineId = machineId;
            TotalBonusLevelWin = totalBonusLevelWin;
            State = state;
        }

        public int MachineId { get; private set; }

        public long TotalBonusLevelWin { get; private set; }

        public GameState State { get; private set; }
    }
}
