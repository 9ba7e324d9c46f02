/*
 * Enum of slot spin states, declared in order from None through the spinning states to Stopped.
 */
namespace Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    public enum SlotStates
    {
        None,
        NeedSpin,
        StartSpinning,
        Spinning,
        StopSpinning,
        Stopped
    }
}
