// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine.EventSystems
{
    /// <summary>The event system that pointer events come from. The player delivers the events itself.</summary>
    public class EventSystem : UIBehaviour
    {
    }
}
