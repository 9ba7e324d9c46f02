/*
 * Pairs a machine id with a machine name, both fixed in the constructor because their setters are
 * private, and exposes the constant string TrialPlayDataKey.
 */
namespace cyreno.SlotsClub.Common.U3D.Data
{
    public class TrialPlayData
    {
        #region Constructors

        public TrialPlayData(int machineId, string machineName)
        {
            MachineId = machineId;
            MachineName = machineName;
        }
        #endregion

        #region Constants

        public const string TrialPlayDataKey = "TrialPlayData";
        #endregion

        #region Properties

        public int MachineId { get; private set; }
        public string MachineName { get; private set; }

        #endregion
    }
}
