/*
 * Holds spin-start and spin-stop events and raises each one to its current subscribers, doing
 * nothing when none are attached.
 */
namespace Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    public class SlotViewStateEvents
    {
        public event SlotSpinStartHandler SpinStartedEvent;
        public event SlotSpinStopHandler SpinStoppedEvent;

        public void OnSpinStarted()
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot cause a NullReferenceException.
            var handler = SpinStartedEvent;
            if (handler != null)
                handler();
        }

        public void OnSpinStopped()
        {
            var handler = SpinStoppedEvent;
            if (handler != null)
                handler();
        }
    }
}
