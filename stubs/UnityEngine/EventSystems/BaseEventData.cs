// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine.EventSystems
{
    /// <summary>Data of an event from the event system.</summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
            this.eventSystem = eventSystem;
        }

        public EventSystem eventSystem { get; private set; }
    }
}
