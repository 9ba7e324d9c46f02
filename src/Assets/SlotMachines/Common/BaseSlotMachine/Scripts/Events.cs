/*
 * Parameterless delegate types for handlers called when a slot spin starts or stops.
 */
namespace Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    public delegate void SlotSpinStartHandler();
    public delegate void SlotSpinStopHandler();
}
